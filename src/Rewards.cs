/*
 * Base reward data made of a type and coins; VIDEO is 1 here but 3 in ResultScreenRibbon.TYPE.
 */
using UnityEngine;


public class Rewards{
   
    public TYPE type;
    public int coins;

    public enum TYPE {
        NONE,
        VIDEO,
        TIMED,
        CHARACTER,
        PURCHASE,
    };
}
