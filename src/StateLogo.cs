/*
 * Plays the logo sequence. Init adds the LogoSample level to the loaded scene, FixedUpdate
 * advances a logo index every m_LogoTime seconds, and UnInit destroys the LogoScene object.
 */
using UnityEngine;

public class StateLogo : StateBase
{
    private const string m_LogoPath = "ui/Logo";
    private const int m_MaxLogoIndex = 2;

    // play timer
    private float m_AddLogoTime = 0.0f;
    private bool m_LogoScene = false;
    public float m_LogoTime = 2.0f;

    // for textruecache
    private string[] m_TextureName = { string.Empty, string.Empty };

    // current logo index
    private int m_LogoIndex = 0;

    public override void Init()
    {
        m_AddLogoTime = 0.0f;
        m_LogoScene = true;
        Application.LoadLevelAdditive("LogoSample");
    }

    public override void FixedUpdate()
    {
        // calculate start time
        m_AddLogoTime += Time.deltaTime;

        // check changing texture time
        if (m_AddLogoTime >= m_LogoTime && m_LogoScene)
        {
            m_AddLogoTime = 0.0f;
            m_LogoIndex++;

            // logo index overflow 
            if (m_LogoIndex == m_MaxLogoIndex + 1)
                m_LogoScene = false;
        }
    }

    public override void OnGUI()
    {

    }

    public override void HandleUIEvents(string Event)
    {

    }
    public override void UnInit()
    {
        Object.Destroy(GameObject.Find("LogoScene"));
    }
}
