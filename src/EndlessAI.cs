/*
 * Enemy tank whose setup waits for a SetEnemy call instead of running in Start: it stores the type
 * and a stats multiplier, which replaces the difficulty modifier, and then runs the normal start.
 */
using UnityEngine;

public class EndlessAI : EnemyTankAI
{
    private float diffModifier = 1;
    protected override void Start()
    {
    }

    public void SetEnemy(TankType type, float statsModifier, bool hasAimbot)
    {
        TankType = type;
        diffModifier = statsModifier;
        base.Start();

        // With aimbot, every EnemyFireable on the object is set to Veteran difficulty.
        if (hasAimbot)
        {
            var fireables = GetComponents<EnemyFireable>();

            for (int i = 0; i < fireables.Length; i++)
            {
                fireables[i].SetDifficulty(DifficultyType.Veteran);
            }
        }
    }

    protected override float GetDifficultyModifier()
    {
        return diffModifier;
    }
}
