/*
 * Runs a menu item that starts inactive and registers with ItemManager. ShowUI arms a delayed
 * visibility switch, UpdateItem counts the delay down and applies it, and the scale tween's
 * OnComplete re-arms it, so visibility is reapplied after each scale.
 */
using UnityEngine;

public class BackDraw : ItemBase {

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
		
		if(!m_bShow && !m_bMoveEnd) return;
		
		// Scaling up activates the object even while it is hidden; the OnComplete re-arm then
		// hides it again once the delay passes.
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
				
				// The wait before the next switch depends on what was just applied: 0.8 s after
				// showing, none after hiding.
				if(m_bShow){
					m_ShowTime= 0.8f;
				}else{
					m_ShowTime = 0;
				}
			 }
		}
	}
	
	private void OnComplete(){
		m_bMoveEnd = true;
	}
}
