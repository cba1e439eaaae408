/*
 * Runs a menu item that starts inactive and registers with ItemManager. ShowUI arms a delayed
 * visibility switch that UpdateItem applies after m_ShowTime, and the scale tween's OnComplete
 * re-arms it.
 */
using UnityEngine;

public class ThrowItem : ItemBase {

	protected bool m_bScale;
	protected bool m_bShow;
	protected bool m_bMoveEnd;
	
	protected Vector3 m_FirstScale;
	
	private float m_AddTime;
	public float m_ShowTime;
	
	private void Start () {
		InitItem();
		
		m_FirstScale = transform.localScale;
		
		Singleton<ItemManager>.Instance.AddItem(this);
	}
	
	private void Update () {
	}
	
	public override void InitItem(){
		gameObject.active = false;
	}
	
	public override void ShowUI(bool show){
		m_bShow = show;
		m_bMoveEnd = true;
	}
	
	public override void ScaleUI(bool scale){
		if(m_bScale == scale) return;
		
		// Dropped only while the item is hidden with no switch pending; scaling up activates the
		// object even when it is hidden.
		if(!m_bShow && !m_bMoveEnd) return;
		
		SetScaleUI(scale,m_FirstScale,1.5f);
		
		Singleton<ItemManager>.Instance.m_curItem = this;
		
		m_bScale = scale;
	}
	
	public override void UpdateItem(){
		if(m_bMoveEnd){
			 m_AddTime+=Time.deltaTime;
			 if(m_AddTime>=m_ShowTime){
				m_bMoveEnd = false;
				m_AddTime = 0;
				
				SetShowUI(m_bShow,3f);
			 }
		}
	}
	
	private void OnComplete(){
		m_bMoveEnd = true;
	}
}
