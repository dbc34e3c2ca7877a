// Stand-in for the OnePF billing plugin's purchase record: only the Sku.
namespace OnePF
{
	public class Purchase
	{
		public string Sku { get; set; }
	}
}
