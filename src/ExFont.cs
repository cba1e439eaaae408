/*
 * Loads a bitmap-font XML descriptor in Awake and deserializes it with XmlSerializer into the
 * nested Xml*Element classes. Each glyph becomes an ExChrInfo stored in _charPresets under its
 * character id. Offsets and advance are divided by the font size and texture positions by the page
 * size, so consumers get quads in font-size units and UVs in 0..1. ExecuteInEditMode makes this
 * parse run in the editor as well.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ExFont : MonoBehaviour {
        
    public TextAsset _fontXmlFile;
    public Material[] _materials;
	
	// xml을 클래스로 받아놓는 element
	public XmlFontElement _xmlFontElement;
	
    /// <summary>
    /// Set from the info element's size in Awake. Every glyph offset is divided by it, so a size of
    /// zero would give infinite or NaN offsets.
    /// </summary>
    protected float _fontSize;
    public float fontSize
    {
        get { return _fontSize; }
    }

    /// <summary>
    /// Filled only by Awake, keyed by the char element's id.
    /// </summary>
    public Dictionary<int, ExChrInfo> _charPresets = new Dictionary<int, ExChrInfo>();
        
    #region xml 구조체를 클래스로 만드는 class목록
    
    // fint정보가 들어있는 xml element
    [Serializable, XmlRoot("font")]
    public class XmlFontElement
    {                
        [XmlElement(ElementName = "common")]
        public XmlCommonElement _common;

        [XmlElement(ElementName = "info")]
        public XmlInfoElement _info;

        [XmlArray("chars"), XmlArrayItem("char")]
        public XmlCharElement[] _chars;
    }

    [Serializable]
    public class XmlCommonElement
    {
        [XmlAttribute(AttributeName = "scaleW")]
        public float _scaleW;

        [XmlAttribute(AttributeName = "scaleH")]
        public float _scaleH;

        [XmlAttribute(AttributeName = "pages")]
        public int _pageCount;
    }

    [Serializable]
    public class XmlInfoElement
    {
        [XmlAttribute(AttributeName = "size")]
        public float _size;
    }

    [Serializable]
    public class XmlCharElement
    {
        [XmlAttribute(AttributeName = "id")]
        public int _id;

        [XmlAttribute(AttributeName = "x")]
        public float _x;

        [XmlAttribute(AttributeName = "y")]
        public float _y;

        [XmlAttribute(AttributeName = "width")]
        public float _width;

        [XmlAttribute(AttributeName = "height")]
        public float _height;

        [XmlAttribute(AttributeName = "xoffset")]
        public float _xOffset;

        [XmlAttribute(AttributeName = "yoffset")]
        public float _yOffset;

        [XmlAttribute(AttributeName = "xadvance")]
        public float _xAdvance;

        [XmlAttribute(AttributeName = "page")]
        public int _page;
    }
    #endregion

    #region xml 파싱 함수
	void Awake()
	{
        // The bytes are decoded as UTF-8 and trimmed, since whitespace ahead of the XML
        // declaration makes Deserialize fail.
        string xmlString = System.Text.Encoding.UTF8.GetString(_fontXmlFile.bytes).Trim();
        StringReader stringReader = new StringReader(xmlString);
        XmlSerializer xml = new XmlSerializer(typeof(XmlFontElement));
        _xmlFontElement = (XmlFontElement)xml.Deserialize(stringReader);
        _fontSize = _xmlFontElement._info._size;

        foreach (XmlCharElement element in _xmlFontElement._chars)
        {
            ExChrInfo newInfo = new ExChrInfo();

            newInfo.subMesh = element._page;
            // Offsets are scaled to font-size units. With size 32, xoffset 2 and width 16,
            // offset1.x is 0.0625 and offset2.x is 0.5625.
            newInfo.offset1 = new Vector2(element._xOffset / _fontSize, element._yOffset / _fontSize);
            newInfo.offset2 = new Vector2((element._xOffset + element._width) / _fontSize, (element._yOffset + element._height) / _fontSize);
            // The descriptor counts y down from the top of the texture while UV v counts up, so
            // both v values are flipped. With scaleH 256, y 0 and height 32, uv1.y is 0.875 and
            // uv2.y is 1.
            newInfo.uv1 = new Vector2(element._x / _xmlFontElement._common._scaleW, 1 - ((element._y + element._height) / _xmlFontElement._common._scaleH)); 
            newInfo.uv2 = new Vector2((element._x + element._width) / _xmlFontElement._common._scaleW, 1 - (element._y / _xmlFontElement._common._scaleH));
            newInfo.xAdvance = element._xAdvance / _xmlFontElement._info._size;

            // Add throws on a repeated id, which aborts the rest of the loop.
            _charPresets.Add(element._id, newInfo);
        }
	}
    #endregion
}

/// <summary>
/// Per-glyph layout. offset1 and offset2 are the min and max corners of the quad in font-size units
/// as measured in the descriptor. uv1 and uv2 are the lower-left and upper-right texture
/// coordinates, subMesh is the page index, and xAdvance is the advance in font-size units.
/// </summary>
public class ExChrInfo
{
    public int subMesh;
    public Vector2 uv1;
    public Vector2 uv2;
    public Vector2 offset1;
    public Vector2 offset2;
    public float xAdvance;
}
