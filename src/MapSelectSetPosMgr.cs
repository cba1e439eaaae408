/*
 * Lays out map-selection buttons in a grid of four columns and three rows per page. Awake moves
 * every page to the screen's right edge in world space and spreads its buttons across the screen
 * width. Start then sets each button's local position from its number, replacing Awake's x, and
 * puts the previous/next arrows beside the outer columns. Page numbers come from the text after
 * the first 'l' in a name, and button numbers from the text after the first 'e'; both must parse
 * as integers.
 */
using UnityEngine;

public class MapSelectSetPosMgr : MonoBehaviour {
	
	public enum E_SCREEN_PLATFORM : int
	{
		SCREEN_IPAD = 0,
		SCREEN_IPHONE = 1,
	};

	/// <summary>
	/// Both entries of each per-platform array hold equal values, so either index gives the same
	/// layout.
	/// </summary>
	const int m_CurScreenPlatForm = (int)E_SCREEN_PLATFORM.SCREEN_IPAD;

	Vector2 m_DefaultScreenPos = new Vector2(480.0f, 365.0f);
	float[] m_WidthGap = new float[]{185.0f, 185.0f};
	float[] m_HeightGap = new float[]{160.0f, 160.0f};
	float[]	m_UiPosX = new float[4];
	float[] m_UiPosY = new float[3];
	float[]	m_UiSize = new float[]{1.0f, 1.0f};

	float	m_ArrowWidthGap = 114.0f;

	void Awake()
	{
		GameObject uiCam = GameObject.Find("UiCamera");
		
		foreach(Transform child in gameObject.transform)
		{
			Vector3 tempPos = child.position;
			
			tempPos.x = uiCam.camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 10)).x;
			
			child.position	= tempPos;
			
			foreach(Transform grandChild in child)
			{
				string[] temp = grandChild.gameObject.name.Split('e');
				int idx = int.Parse(temp[1]);
				
				Vector3 tempPosition = grandChild.position;
				
				// Multiply and modulo apply left to right, so idx 6 gives (0.2*5)%4 = 1.0 and x =
				// 1.2 * Screen.width.
				tempPosition.x = Screen.width * (0.2f + 0.2f * (idx - 1) % 4);
				
				grandChild.position = tempPosition;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
			float width = m_WidthGap[m_CurScreenPlatForm];
			float height = m_HeightGap[m_CurScreenPlatForm];

			// With width 185 around x 480, the columns sit at 202.5, 387.5, 572.5 and 757.5.
			m_UiPosX[1] = m_DefaultScreenPos.x - width/2.0f;
			m_UiPosX[2] = m_DefaultScreenPos.x + width/2.0f;
			m_UiPosX[0] = m_DefaultScreenPos.x - (width/2.0f + width);
			m_UiPosX[3] = m_DefaultScreenPos.x + (width/2.0f + width);

			// The rows run top to bottom at 525, 365 and 205.
			m_UiPosY[0] = m_DefaultScreenPos.y + height;
			m_UiPosY[1] = m_DefaultScreenPos.y;
			m_UiPosY[2] = m_DefaultScreenPos.y - height;

			int countVar = 0;
			foreach(Transform child in gameObject.transform)
			{
				string[] temp = child.gameObject.name.Split('l');
				// Each page spans three rows of four buttons, so numbering continues across pages
				// and page 2 starts at row offset 3.
				countVar = (int.Parse(temp[1]) - 1) * 3;
				foreach(Transform grandChild in child.transform)
				{
					string[] temp2 = grandChild.gameObject.name.Split('e');
					int idx = int.Parse(temp2[1]) - 1;

					int x = idx % 4;
					// Button 6 on page 1 gives idx 5, column 1, row 1, or (387.5, 365). Button 13
					// on page 2 gives idx 12, column 0, row 3 - 3 = 0.
					int y = idx / 4 - countVar;
					grandChild.transform.localPosition = new Vector3(m_UiPosX[x], m_UiPosY[y], 0);
					float fScale = grandChild.transform.localScale.x * m_UiSize[m_CurScreenPlatForm];
					grandChild.transform.localScale = new Vector3(fScale, fScale, fScale);

				}
			}

			GameObject control = GameObject.Find("ControlLevel");
			foreach(Transform child in control.transform)
			{
				if(child.gameObject.name == "stage_pre_button")
				{
					Vector3 originalPos = child.localPosition;
					// The arrows sit 114 units outside the outer columns on the middle row, at x
					// 88.5 and 871.5.
					child.localPosition = new Vector3(m_UiPosX[0] - m_ArrowWidthGap, m_UiPosY[1], originalPos.z);
				}
				else if(child.gameObject.name == "stage_next_button")
				{
					Vector3 originalPos = child.localPosition;
					child.localPosition = new Vector3(m_UiPosX[3] + m_ArrowWidthGap, m_UiPosY[1], originalPos.z);
				}
			}
	}
}
