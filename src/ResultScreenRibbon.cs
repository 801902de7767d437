/*
 * Plain data for one result-screen ribbon: its type, two messages and a coin amount.
 */
using UnityEngine;

public class ResultScreenRibbon {
    private TYPE _type;
    private string _message; 
    private string _message2;
    private int _coins;

    public int Coins {
        get { return _coins; }
        set { _coins = value; }
    }

    public TYPE Type {
        get { return _type; }
        set { _type = value; }
    }

    public string Message {
        get { return _message; }
        set { _message = value; }
    }

    public string Message2 {
        get { return _message2; }
        set { _message2 = value; }
    }

    /// <summary>
    /// Uses the implicit values 0 to 4, so CHARACTER is 2 and VIDEO is 3 when gift buttons cast
    /// them to int.
    /// </summary>
    public enum TYPE {
        SIMPLE,
        TIMED,
        CHARACTER,
        VIDEO,
        PURCHASE
    }
}
