/*
 * Keeps gold in PlayerPrefs under "gold" and sends the new total to OnGoldUpdate listeners after
 * each change. The first instance survives scene loads, and later copies destroy themselves.
 */
using UnityEngine;

public class BankManager : MonoBehaviour {

    public static BankManager instance;

    public delegate void GoldAction(int total);
    public static event GoldAction OnGoldUpdate;

    void Awake()
    {
        if(instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    public void AddGold(int amount)
    {
        // A negative amount spends.
        int total = GetGoldAmount() + amount;
        PlayerPrefs.SetInt("gold", total);

        if (OnGoldUpdate != null)
        {
            OnGoldUpdate(total);
        }
    }

    public int GetGoldAmount()
    {
        // Zero before any gold is saved.
        return PlayerPrefs.GetInt("gold");
    }
}
