// Stands in for the game's behavior tree assets (Resources/<name>: ExternalBehaviorTree), which are absent: each
// path NS_AI.AIBehaviorTreeCache loads gives a blank tree (no tasks), which a host or test may fill with AddTask.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    static class TreeAssets
    {
#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Register()
        {
            foreach (var n in new[] { "N_NormalAi", "N_CureAi", "N_SnipeAi", "N_GrendAi", "N_MachiAi", "N_RocketAi", "BustAi", "People1Ai",
                "EscapeAi", "FleePeopleAi", "SurrenderPeopleAi", "KidnapAi", "EscapeModeAi", "BossShooter", "KingShield", "CowBoy", "UavCureAi",
                "CannonAi", "N_zombie_nf1Ai", "N_zombie_nm1Ai", "N_zombie_bombAi", "N_zombie_sheildAi", "N_zombie_boss1Ai", "N_zombie_throwAi" })
                EngineLoop.AssetTypes[n] = typeof(ExternalBehaviorTree);
        }
    }
}
