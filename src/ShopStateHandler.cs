/*
 * Holds the four shop pages and runs the current one, routing updates, GUI and UI events to it. A
 * page change requested by SwitchState is applied at the start of the next Update, where the old
 * page's UnInit runs before the new page's Init. Init must run before Update, because until then
 * every slot in the list is null.
 */
using UnityEngine;

public class ShopStateHandler : Singleton<ShopStateHandler>
{
	public enum SHOPSTATE
	{
		SHOP_STATE_NONE = 0,
		SHOP_STATE_CHARACTER,
		SHOP_STATE_ITEM,
		SHOP_STATE_COIN,
		SHOP_STATE_STAR,
		MAX_GAME_STATE
	};
	
	/// <summary>
	/// Starts at SHOP_STATE_NONE, so the first switch uninits the base StateBase.
	/// </summary>
	private SHOPSTATE 	m_CurrentStateIndex;
	private SHOPSTATE 	m_PrevStateIndex;
	private SHOPSTATE 	m_NextStateIndex;
	private bool 			m_WantSwitch;
	
	public StateBase[] m_ShopStateList = new StateBase[(int)SHOPSTATE.MAX_GAME_STATE];
	
	public void Init()
	{
		AddGameState();
	}
	
	private void AddGameState()
	{
		m_ShopStateList[(int)ShopStateHandler.SHOPSTATE.SHOP_STATE_NONE] = new StateBase();
		m_ShopStateList[(int)ShopStateHandler.SHOPSTATE.SHOP_STATE_CHARACTER] = new ShopStateCharacter();
		m_ShopStateList[(int)ShopStateHandler.SHOPSTATE.SHOP_STATE_ITEM] = new ShopStateItem();
		m_ShopStateList[(int)ShopStateHandler.SHOPSTATE.SHOP_STATE_COIN] = new ShopStateCoin();
		m_ShopStateList[(int)ShopStateHandler.SHOPSTATE.SHOP_STATE_STAR] = new ShopStateStar();
	}
	
	public void SwitchState(SHOPSTATE nextState)
	{
		// Only a request; if called again before Update, only the last target is kept.
		m_WantSwitch = true;
		m_NextStateIndex = nextState;
	}
	
	public void Update()
	{
		if( m_WantSwitch )
		{
			m_WantSwitch = false;
			// UnInit runs first so the old page hides its UI before the new one shows its own.
			m_ShopStateList[(int)m_CurrentStateIndex].UnInit();
			m_ShopStateList[(int)m_NextStateIndex].Init();
			
			m_PrevStateIndex = m_CurrentStateIndex;
			m_CurrentStateIndex = m_NextStateIndex;
		}
		
		m_ShopStateList[(int)m_CurrentStateIndex].Update();
	}
	
	public void FixedUpdate()
	{
		m_ShopStateList[(int)m_CurrentStateIndex].FixedUpdate();
	}
	
	public void OnGUI()
	{
		if(m_ShopStateList[(int)m_CurrentStateIndex] != null)
			m_ShopStateList[(int)m_CurrentStateIndex].OnGUI();
	}

	public void HandleUIEvents(string Event)
	{
		m_ShopStateList[(int)m_CurrentStateIndex].HandleUIEvents(Event);
	}
	
	public void HandleUIEvents(GameObject EvenObject)
	{
		m_ShopStateList[(int)m_CurrentStateIndex].HandleUIEvents(EvenObject);
	}
	
	public StateBase CurrentState
	{
		get {
			return m_ShopStateList[(int)m_CurrentStateIndex];
		}
	}
	
	public SHOPSTATE CurrentStateIndex
	{
		get {
			return m_CurrentStateIndex;
		}
	}
	
	public SHOPSTATE PrevStateIndex
	{
		get {
			return m_PrevStateIndex;
		}
	}
	
	public StateBase GetShopState( ShopStateHandler.SHOPSTATE state )
	{
		return m_ShopStateList[(int)state];
	}
}
