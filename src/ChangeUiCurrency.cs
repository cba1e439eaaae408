/*
 * Replaces this object's mesh at start with the won or yen mesh to match the platform currency. A
 * currency value not above zero, any other currency or an unassigned mesh leaves the mesh
 * unchanged.
 */
using UnityEngine;

public class ChangeUiCurrency : MonoBehaviour {

	public Mesh m_CurrencyWonMesh;
	public Mesh m_CurrencyYenMesh;

	// Use this for initialization
	void Start () {

		CURRENCY current = Platform.Instance().GetCurrency();
		if((int)current > 0)
		{
			if(current == CURRENCY.WON && (m_CurrencyWonMesh != null))
			{
				gameObject.GetComponent<MeshFilter>().mesh			 = m_CurrencyWonMesh;
			}
			else if(current == CURRENCY.YEN && (m_CurrencyYenMesh != null))
			{
				gameObject.GetComponent<MeshFilter>().mesh			 = m_CurrencyYenMesh;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
