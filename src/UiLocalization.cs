/*
 * Swaps this object's mesh and first material for the localized ones at Start, based on TextDB's
 * current language. Only languages declared after KOR in LANGUAGE change anything, and only ENG,
 * JPN and CHINA have slots. An unassigned slot leaves the authored mesh or material.
 */
using UnityEngine;

public class UiLocalization : MonoBehaviour
{
    public Mesh m_LocalEngMesh;
    public Mesh m_LocalJpnMesh;
    public Mesh m_LocalChnMesh;

    public Material m_LocalEngMaterial;
    public Material m_LocalJpnMaterial;
    public Material m_LocalChnMaterial;

    void Start()
    {
        LANGUAGE language = TextDB.Instance().GetCurrentLanguage();

        if (language > LANGUAGE.KOR)
        {
            if (language == LANGUAGE.ENG && m_LocalEngMesh != null)
                gameObject.GetComponent<MeshFilter>().mesh = m_LocalEngMesh as Mesh;
            else if (language == LANGUAGE.JPN && m_LocalJpnMesh != null)
                gameObject.GetComponent<MeshFilter>().mesh = m_LocalJpnMesh as Mesh;
            else if (language == LANGUAGE.CHINA && m_LocalChnMesh != null)
                gameObject.GetComponent<MeshFilter>().mesh = m_LocalChnMesh as Mesh;



            // The material is not replaced: the localized material's properties are copied onto
            // the renderer's first material, which is per-object through renderer.materials.
            if (language == LANGUAGE.ENG && m_LocalEngMaterial != null)
                gameObject.GetComponent<MeshRenderer>().materials[0].CopyPropertiesFromMaterial(m_LocalEngMaterial);
            else if (language == LANGUAGE.JPN && m_LocalJpnMaterial != null)
                gameObject.GetComponent<MeshRenderer>().materials[0].CopyPropertiesFromMaterial(m_LocalJpnMaterial);
            else if (language == LANGUAGE.CHINA && m_LocalChnMaterial != null)
                gameObject.GetComponent<MeshRenderer>().materials[0].CopyPropertiesFromMaterial(m_LocalChnMaterial);

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
