/*
 * Turns an enemy being hit or killed into changes on its behavior tree and into global game
 * events. HitHand interrupts only six combat enemy types, and only while their tree's m_aiState is
 * MOVE, STANDAIM or CROUCHAIM, switching them to HIT. DeadHand chooses an outcome by enemy type,
 * such as a success or failure event. After that it removes any pending RPG projectile, whatever
 * the type.
 */
using BehaviorDesigner.Runtime;

public class BehaviorUtil
{
    public static void HitHand(EnemyModel enemyModel, int iscrit)
    {
        BehaviorTree behavior = enemyModel.BehaviorTree;
		int enemy_type = enemyModel.enemy_type;
        // A destroyed or missing tree converts to false, so the hit is ignored.
        if (behavior)
        {
			if(enemy_type == (int)EnemyModel.E_ENEMY_TYPE.NORMAL || enemy_type == (int)EnemyModel.E_ENEMY_TYPE.CURE || enemy_type == (int)EnemyModel.E_ENEMY_TYPE.GRENADE || enemy_type == (int)EnemyModel.E_ENEMY_TYPE.MACHI 
				|| enemy_type == (int)EnemyModel.E_ENEMY_TYPE.RPG || enemy_type == (int)EnemyModel.E_ENEMY_TYPE.SNIPE)
			{	

	            SharedInt aiState = behavior.GetVariable("m_aiState") as SharedInt;
	            // Other states, such as HIT itself, are left alone, so repeated hits don't restart
	            // the reaction.
	            if (aiState.Value == (int)EnemyModel.E_ENEMY_STATE.MOVE || aiState.Value ==(int)EnemyModel.E_ENEMY_STATE.STANDAIM || aiState.Value ==(int)EnemyModel.E_ENEMY_STATE.CROUCHAIM)
	            {
	                // Saves the interrupted state in m_lastAiState before m_aiState is
	                // overwritten, and zeroes the random and timing variables so the HIT state
	                // starts from zero.
	                behavior.SetVariableValue("m_lastAiState", aiState.Value);
	                behavior.SetVariableValue("m_aiRandom", 0f);
	                behavior.SetVariableValue("m_aniTime", 0f);
	                behavior.SetVariableValue("m_aiTime", 0f);
	                behavior.SetVariableValue("m_aiState", (int)EnemyModel.E_ENEMY_STATE.HIT);
	                // Passes the iscrit value through unchanged.
	                behavior.SetVariableValue("m_hit", iscrit);
	            }
        	}
        }
    }

    public static void DeadHand(EnemyModel enemyModel)
    {



        if (enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.SURRENDERPEOPLE)
        {
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, enemyModel);
        }
        else if (enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.KIDNAP)
        {
            CountDownCtrl.Instance.CloseAll();
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, enemyModel);
        }
        else if (enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.PEOPLE || enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY)
        {
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, enemyModel);
        }
        else if (enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.BOSSSHOOTER || enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.KINGSHIELD || enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.COWBOY)
        {
            // A boss death counts as a win only outside infinite mode and in the boss combat game
            // mode, but the boss UI is hidden in every mode.
            if(GlobalData.CurModeType != EN_MODETYPE.E_Infinite &&GameModeManager.GameMode == (int)EN_MODETYPE.E_COMBAT_BOSS)
            {
                vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, enemyModel);
            }
            BattleUIManager.Instance.BossUIMgr.transform.gameObject.SetActive(false);
            BehaviorTree behavor = enemyModel.BehaviorTree;
            behavor.SetVariableValue("m_TimeCount", 0f);

        }
        else if (enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.UAV)
        {
            // When set, the UAV's SurrenderGo is another enemy whose tree is switched to KIDNAPED.
            SharedGameObject surrenderGo = (enemyModel.BehaviorTree.GetVariable("SurrenderGo") as SharedGameObject);
            if (surrenderGo.Value != null)
            {
                surrenderGo.Value.GetComponent<EnemyModel>().BehaviorTree.SetVariableValue("m_aiState", (int)EnemyModel.E_ENEMY_STATE.KIDNAPED);
            }
        }
        
        // Runs after every branch, for any enemy type that has an RPG gun.
        if(enemyModel.RpgGun)
        {  
            enemyModel.RpgGun.RemoveProjectile();
        }




    }
}
