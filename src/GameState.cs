/*
 * Keeps game-wide counters in static properties that only this class can change. Start resets them
 * and sets the instance. Boost is clamped to 0–9, the cannon meter to 0–7 and enemy HP runs from
 * 10 down to 0. The Use methods empty a meter in one call.
 */
using UnityEngine;

public class GameState : MonoBehaviour {

    public static int currentBoost{ get; private set;}
    public static int enemyShipHP { get; private set; }
    public static int cannonMeter{ get; private set;}

    public static GameState instance;
	// Use this for initialization
	void Start () {
        instance = this;

        currentBoost = 0;
        enemyShipHP = 10;
        cannonMeter = 0;
	}

    public static void IncreaseBoost()
    {
        // At 9 the call does nothing, so extra increases are dropped.
        if (currentBoost < 9)
        {
            currentBoost++;
            Debug.Log("Boost: "+currentBoost);
        }
    }

    public static void DecreaseBoost()
    {
        if (currentBoost > 0)
        {
            currentBoost--;
            Debug.Log("Boost: " + currentBoost);
        }
    }
    public static void UseBoost()
    {
        currentBoost = 0;
        Debug.Log("Boost: " + currentBoost);
    }

    public static void IncreaseCannon()
    {
        if (cannonMeter < 7 )
        {
            cannonMeter++;
            Debug.Log("Cannon: " + cannonMeter);
        }
    }

    public static void DecreaseCannon()
    {
        if (cannonMeter > 0)
        {
            cannonMeter--;
            Debug.Log("Cannon: " + cannonMeter);
        }
    }

    public static void UseCannon()
    {
        cannonMeter = 0;
        Debug.Log("Cannon: " + cannonMeter);
    }

    public static void DecreaseEnemyHP()
    {
        // HP stops at 0 and never goes negative.
        if (enemyShipHP > 0)
        {
            enemyShipHP--;
            Debug.Log(enemyShipHP);
        }
    }

}
