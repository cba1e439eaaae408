using UnityEngine;
using System;

/// <summary>
/// Receives Tnk plugin callbacks by SendMessage; Start renames the object to "TnkManager" so the
/// plugin can find it.
/// </summary>
public class TnkManager : MonoBehaviour {

    public static int curTnkPoint = 0;
    public static int lastSpendTnkPoint = 0;

    void Start()
    {
        this.name = this.GetType().ToString();

        // tapjoy Manager 에서 tnk 모듈 사용 체크 시 true 로 설정하게 됨, 따라서 해당 SendMessgae 클래스는 비 활성화를 하여 
        // Cancelled Interaction : no receiver method 'GetTnkPoint' for call 'GetTnkPoint' on game object 'TnkManager' 에러 방지
        if (TapjoyManager.Instance().UsedTnkModule() == false)
            this.gameObject.active = false;
    }

    public void GetTnkPoint(string tnkPoint)
    {
        Debug.Log("My Tnk Point is --- " + tnkPoint);
        // int.Parse throws on a non-numeric string, and curTnkPoint is left unchanged.
        curTnkPoint = int.Parse(tnkPoint); // int 로 형 변환 안하면 System.FIndexOutOfRangeException: Array index is out of range.
    }

    public void GetSpendTnkPoint(string spendTnkPoint)
    {
        Debug.Log("Spend Tnk Point is --- " + spendTnkPoint);
        lastSpendTnkPoint = int.Parse(spendTnkPoint);
      
    }
}
