// The host's behaviour-tree assets: each tree AIBehaviorTreeCache loads, with the variables its tasks and the
// game's code read.
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;

public static partial class SceneTable
{
    static void Trees()
    {
        foreach (string t in "N_NormalAi N_CureAi N_SnipeAi N_GrendAi N_MachiAi N_RocketAi BustAi People1Ai EscapeAi FleePeopleAi SurrenderPeopleAi KidnapAi EscapeModeAi BossShooter KingShield CowBoy UavCureAi CannonAi N_zombie_nf1Ai N_zombie_nm1Ai N_zombie_bombAi N_zombie_sheildAi N_zombie_boss1Ai N_zombie_throwAi".Split(' '))
        {
            EngineLoop.AssetTypes[t] = typeof(ExternalBehaviorTree);
            EngineLoop.AssetContents[t] = a => Variables((ExternalBehaviorTree)a);
        }
        EngineLoop.AssetContents["CannonAi"] += a => CannonAi((ExternalBehaviorTree)a);
    }

    // The variables an enemy's tree holds.
    static void Variables(ExternalBehaviorTree b)
    {
        foreach (string n in "m_aiState m_lastAiState m_ActType m_currentBulletCount m_stand m_hit m_guidspecial m_wave m_attactId m_nextTargetIndex m_blindCount NextPointDir WayIndex".Split(' ')) b.SetVariableValue(n, 0);
        foreach (string n in "m_aiTime m_aniTime m_cdTime m_aiRandom m_r_aim m_axeTime m_flyTim m_sheetTime m_TimeCount".Split(' ')) b.SetVariableValue(n, 0f);
        foreach (string n in "m_nextTarget m_lastTarget m_rpg_target m_target m_to m_from".Split(' ')) b.SetVariableValue(n, Vector3.zero);
        b.SetVariableValue("m_curSkillId", "-1");
        b.SetVariableValue("m_alert", false);
        b.SetVariableValue("m_firstArrive", false);
        b.SetVariable("m_aimTarget", new SharedTransform());
        b.SetVariable("SurrenderGo", new SharedGameObject());
        b.SetVariableValue("m_allTarget", new List<Vector3>());
        b.SetVariableValue("m_allBlindageTarget", new List<Vector3>());
        b.SetVariableValue("m_allTargetDic", new Dictionary<Vector3, Blindage>());
        b.SetVariableValue("m_skillCdTime", new Dictionary<string, float>());
        b.SetVariableValue("m_lskillIds", new List<string>());
    }

    // The cannon's tree: once loaded, it takes the nearest enemy in its sight and turns its turret to it; it fires
    // when both its weapon's rate and its item's shot gap allow.
    static void CannonAi(ExternalBehaviorTree b)
    {
        b.AddTask(new AICannonInit()).AddTask(new IsCheckedTarget()).AddTask(new AcScan()).AddTask(new AcCannonAim())
            .AddTask(new IsAniTimeOver()).AddTask(new IsCdTimeOver()).AddTask(new SetCannonAttackTimeBegin())
            .AddTask(new SetCannonCdTimeBegin()).AddTask(new AcCannonFire());
    }
}
