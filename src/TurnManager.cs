/*
 * Alternates player and enemy turns. TriggerNextTurn raises NextTurnEvent and then either hands
 * the turn to the enemy, making LevelManager's enemy shoot and locking player fire, or returns it
 * to the player through ResetTurn, which LevelManager also calls on each spawn.
 */
using UnityEngine;

public class TurnManager : Singleton<TurnManager>
{
    private Turn currentTurn;

    public delegate void NextTurn();
    public event NextTurn NextTurnEvent;

    private bool playerCanShoot;
    public bool PlayerCanShoot {get{return this.playerCanShoot;}}

    void Start()
    {
        this.currentTurn = Turn.Player;
        this.playerCanShoot = true;
    }

    public void TriggerNextTurn()
    {
        // Subscribers run before the turn flips, so they still see the outgoing turn's state.
        this.NextTurnEvent();
        if (this.currentTurn == Turn.Enemy)
        {
            ResetTurn();
        }
        else
        {
            this.currentTurn = Turn.Enemy;
            Singleton<LevelManager>.Instance.EnemyShoot();
            this.playerCanShoot = false;
            Singleton<PlayerController>.Instance.DisablePowerBar();
        }
    }

    public void ResetTurn()
    {
        this.currentTurn = Turn.Player;
        this.playerCanShoot = true;
        if (Singleton<PlayerController>.Instance)
        {
            Singleton<PlayerController>.Instance.EnablePowerBar();
        }
    }
}
