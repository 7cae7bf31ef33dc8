/*
 * Lights one of five directional hit indicators when ENEMYHITPLAYER arrives with the attacking
 * object. The indicator is chosen by the y component of the cross product of the camera's view
 * direction and the direction to the enemy.
 */
using UnityEngine;

public class PlayerHitTips : MonoBehaviour
{
    Transform cameraTrans;

    PlayerHitEffect leftOneEffect;
    PlayerHitEffect leftTwoEffect;
    PlayerHitEffect middleEffect;
    PlayerHitEffect rightOneEffect;
    PlayerHitEffect rightTwoEffect;

    // Use this for initialization
    void Start()
    {
        vp_GlobalEvent<GameObject>.Register(EventName.ENEMYHITPLAYER, EnemyHitPlayerEvent);
        cameraTrans = GameObject.Find("Main Camera").transform;

        leftOneEffect = GameObject.Find("leftOneTips").GetComponent<PlayerHitEffect>();
        leftTwoEffect = GameObject.Find("leftTwoTips").GetComponent<PlayerHitEffect>();
        middleEffect = GameObject.Find("middleTips").GetComponent<PlayerHitEffect>();
        rightOneEffect = GameObject.Find("rightOneTips").GetComponent<PlayerHitEffect>();
        rightTwoEffect = GameObject.Find("rightTwoTips").GetComponent<PlayerHitEffect>();
    }

    protected virtual void OnDestroy()
    {
        vp_GlobalEvent<GameObject>.Unregister(EventName.ENEMYHITPLAYER, EnemyHitPlayerEvent);
    }

    void EnemyHitPlayerEvent(GameObject enemy)
    {
        Ray ray = new Ray(cameraTrans.position, cameraTrans.forward);
        // Both vectors point backward, toward the camera: the camera position minus a point 200
        // units ahead, and the camera position minus the enemy position. Because (-a)x(-b) = axb,
        // the cross product equals forward crossed with the direction to the enemy.
        Vector3 cameraDir = (cameraTrans.position - ray.GetPoint(200.0f)).normalized;
        Vector3 enemyDir = (cameraTrans.position - enemy.transform.position).normalized;

        // For horizontal vectors, y is the sine of the angle from the view direction to the enemy,
        // positive to the right. An enemy straight ahead or straight behind gives about 0 and
        // shows the middle indicator.
        Vector3 cross = Vector3.Cross(cameraDir, enemyDir);

        // The thresholds 0.3 and 0.7 sit at about 17 and 44 degrees. An enemy 30 degrees to the
        // right gives sin 30 = 0.5, which lights rightOne.
        if (cross.y < -0.7)
        {
            leftTwoEffect.showHitEffect();
        }
        else if (cross.y < -0.3)
        {
            leftOneEffect.showHitEffect();
        }
        else if (cross.y < 0.3)
        {
            middleEffect.showHitEffect();
        }
        else if (cross.y < 0.7)
        {
            rightOneEffect.showHitEffect();
        }
        else
        {
            rightTwoEffect.showHitEffect();
        }
    }
}
