/*
 * Keeps every registered item and passes calls on to all of them. Show first shrinks the enlarged
 * item, and Scale enlarges the items whose GameObject name matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : Singleton<ItemManager> {
	
	protected List<ItemBase> m_ItemList = new List<ItemBase>();
	
	/// <summary>
	/// Items assign themselves here inside ScaleUI, so it holds the item scaled last.
	/// </summary>
	public ItemBase m_curItem;
	
	public void Init(){
	}
	
	public void AddItem(ItemBase _base){
		m_ItemList.Add(_base);
	}
	
	public void Show(bool show){
		if(!show && m_curItem){
			m_curItem.ScaleUI(false);
			m_curItem = null;
		}
		
		foreach(ItemBase _base in m_ItemList){
			_base.ShowUI(show);
		}
	}
	
	public void Scale(string collname){
		if(m_curItem){
			m_curItem.ScaleUI(false);
		}
		
		foreach(ItemBase _base in m_ItemList){
			if(collname == _base.gameObject.name){
				_base.ScaleUI(true);
			}
		}
	}
	
	public void Update(){
		foreach(ItemBase _base in m_ItemList){
			_base.UpdateItem();
		}
	}
}
