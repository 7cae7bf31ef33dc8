/*
 * Slides two child panels off their resting spots with DOTween and snaps them back. Awake finds
 * PanelWeapon and PanelBtm and stores their starting local positions, so every move is measured
 * from those values and every reset returns to them. Play starts both tweens together, and only
 * the bottom panel's tween reports completion.
 */
using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 主界面切换动画：武器面板左移、底部菜单下移，复位时回到原位置
/// </summary>
public class AnimationPosition : MonoBehaviour
{
    public float m_time = 0.3f;
    public float m_weaponMoveX = -800f;
    public float m_buttomMoveY = -300f;

    private Transform m_weapon;
    private Transform m_buttom;
    private Vector3 m_weaponPos;
    private Vector3 m_buttomPos;

    void Awake()
    {
        m_weapon = transform.Find("PanelWeapon");
        m_buttom = transform.Find("PanelBtm");
        m_weaponPos = m_weapon.localPosition;
        m_buttomPos = m_buttom.localPosition;
    }

    /// <summary>
    /// 切换界面，动画结束后回调
    /// </summary>
    public void Play(Action callBack)
    {
        PlayWeaponAnim();
        PlayButtomAnim(callBack);
    }

    public void Reset()
    {
        ResetWeaponAnim();
        RestButtomAnim();
    }

    public void PlayWeaponAnim()
    {
        // The target is relative to the stored start: a start x of 100 with the default -800 moves
        // to -700, so replaying does not drift further.
        m_weapon.DOLocalMoveX(m_weaponPos.x + m_weaponMoveX, m_time);
    }

    public void ResetWeaponAnim()
    {
        m_weapon.localPosition = m_weaponPos;
    }

    public void PlayButtomAnim(Action callBack)
    {
        m_buttom.DOLocalMoveY(m_buttomPos.y + m_buttomMoveY, m_time).OnComplete(() =>
        {
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    public void RestButtomAnim()
    {
        m_buttom.localPosition = m_buttomPos;
    }
}
