/*
 * A shared instance completes purchases and reports their result through global events. Buy looks
 * up the product's kind and price in BuyManager, then calls BuyCallBack directly with result "1"
 * and the "free" pay method. BuyCallBack first announces BUYSTATE; on success it adds the item
 * through BuyManager and sends SDKPAYHANDLE with e_success, otherwise it sends e_failed and picks
 * a failure handler from m_isSelfSdk and isJiDiFail.
 */
using UnityEngine;

using System;

public class SdkManager
{
  public enum EN_SdkType
  {
    e_free,
    e_jiDi,
    e_egame,
    e_unipay,
    e_sdkpay
  }

  public EN_SdkType m_type = (EN_SdkType)FunctionSwitch.SDK;
  public float m_goodPrice;
  public bool m_isSelfSdk;
  public bool isJiDiFail;
  /// <summary>
  /// Static, so the first successful payment clears it for every instance.
  /// </summary>
  public static bool m_isFirstPay = true;
  private static SdkManager m_Manager;

  public SdkManager()
  {

  }

  public static SdkManager GetInstance()
  {
    if (m_Manager == null)
    {
      m_Manager = new SdkManager();
    }

    return m_Manager;
  }

  public void operatorSucceed(int feeValue)
  {

  }

  public void operatorFail()
  {

  }

  public void selfFail()
  {
  }

  public void Buy(string id, bool isRepeated = true)
  {
    BuyManager.EN_KindType kindType = BuyManager.GetInstance().GetKindIdByBuyId(id);
    BuyManager.KindsInfo kindInfo = BuyManager.GetInstance().GetKindsById(kindType);
    m_goodPrice = kindInfo.goodPrice;
    string strValue = string.Empty + kindInfo.goodPrice;
    
    m_isSelfSdk = true;
    BuyCallBack(id, "1", strValue, "free", string.Empty);
   

  }

  public void BuyCallBack(string id, string result, string goodPrice, string payMethod, string returnCode)
  {
    vp_GlobalEvent.Send(EventName.BUYSTATE);

    // "1".Equals returns false for a null result as well, so a null result takes the failure
    // branch.
    if ("1".Equals(result))
    {
      if (m_isFirstPay)
      {
        m_isFirstPay = false;
      }

      BuyManager.GetInstance().AddObject(id);
      // The event carries BuyManager's CurBuyKindType, not a kind worked out from the id passed in
      // here.
      vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Send(EventName.SDKPAYHANDLE, BuyManager.GetInstance().CurBuyKindType, EN_PAYSTATE.e_success);

    }
    else
    {
      vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Send(EventName.SDKPAYHANDLE, BuyManager.GetInstance().CurBuyKindType, EN_PAYSTATE.e_failed);

      if (m_isSelfSdk)
      {
        selfFail();
      }
      else
      {
        if (isJiDiFail)
          operatorFail();
      }

    }
  }

  
  public void Exit()
  {

  }
}
