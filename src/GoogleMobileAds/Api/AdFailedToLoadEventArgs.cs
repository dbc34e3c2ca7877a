namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Class used for AdFailedToLoad event arguments.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the message text.
        /// </summary>
        public string Message { get; set; }
    }
}
