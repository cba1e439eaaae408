/*
 * Trigger volume that switches the linked arrow pack on while a layer-9 collider is inside it, and
 * off when that collider leaves.
 */
using UnityEngine;

public class ArowActiveArea : MonoBehaviour 
{
	public ArowPackScript packScript;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 9)
		{
			packScript.ActiveArrowTrap();
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == 9)
		{
			packScript.NonActiveArrowTrap();
		}
	}	
}
