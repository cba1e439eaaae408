/*
 * Checks localised text. StartTextDB builds and loads the text database for a market, and Font
 * builds an ExFont from generated bitmap-font XML. Text makes an ExText that looks up its string
 * by id and builds glyph meshes. Sign sets up a UiLocalization with Japanese and English meshes
 * and materials. The language follows the device, except on the TSTORE market, which gives Korean
 * and leaves the sign's authored mesh and texture in place.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job18LocalisedTextTests : GameTest
	{
		// The text database object as the first scene holds it; the logo starts its loading.
		static TextDB StartTextDB(ANDROID_MARKET market)
		{
			GameObject go = new GameObject("TextDB");
			go.AddComponent<Platform>().androidMarket = market;
			TextDB db = go.AddComponent<TextDB>();
			// One frame lets Platform and TextDB start before TextDBInit, and two more let the
			// init take effect before any string is read.
			Frames(1);
			db.TextDBInit();
			Frames(2);
			return db;
		}

		// A bitmap font of size 32 on one 256x256 page; each glyph is 32 square, 32 apart on the page.
		static ExFont Font(params char[] glyphs)
		{
			string chars = "";
			for (int i = 0; i < glyphs.Length; i++)
				chars += "<char id=\"" + (int)glyphs[i] + "\" x=\"" + 32 * i + "\" y=\"0\" width=\"32\" height=\"32\" xoffset=\"0\" yoffset=\"0\" xadvance=\"32\" page=\"0\" />";
			string xml = "\n<font><info size=\"32\" /><common scaleW=\"256\" scaleH=\"256\" pages=\"1\" /><chars>" + chars + "</chars></font>\n";
			GameObject go = new GameObject("Font");
			// The font stays inactive while its XML and materials are set, so it has both when it
			// is switched on.
			go.active = false;
			ExFont font = go.AddComponent<ExFont>();
			font._fontXmlFile = new TextAsset(xml);
			font._materials = new Material[] { new Material(Shader.Find("Diffuse")) };
			go.active = true;
			return font;
		}

		static ExText Text(int id, ExFont font)
		{
			GameObject go = new GameObject("Label", typeof(MeshFilter), typeof(MeshRenderer));
			ExText text = go.AddComponent<ExText>();
			text.textIdx = id;
			text._font = font;
			Frames(1);
			return text;
		}

		// A sign with its authored (Korean) mesh and texture, and the Japanese and English ones.
		static GameObject Sign(out Mesh jpn, out Mesh eng)
		{
			GameObject go = new GameObject("Sign", typeof(MeshFilter), typeof(MeshRenderer));
			go.GetComponent<MeshFilter>().sharedMesh = new Mesh();
			go.renderer.material.mainTexture = new Texture2D(1, 1) { name = "kor" };
			// The localisation component is added while the sign is inactive and its meshes and
			// materials are filled before activation.
			go.active = false;
			UiLocalization local = go.AddComponent<UiLocalization>();
			local.m_LocalJpnMesh = jpn = new Mesh();
			local.m_LocalEngMesh = eng = new Mesh();
			local.m_LocalJpnMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = new Texture2D(1, 1) { name = "jpn" } };
			local.m_LocalEngMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = new Texture2D(1, 1) { name = "eng" } };
			go.active = true;
			return go;
		}

		[Fact]
		public void OnAJapaneseDeviceTheTextIsJapaneseAndExTextBuildsItsGlyphsFromTheFont()
		{
			Application.systemLanguage = SystemLanguage.Japanese;
			TextDB db = StartTextDB(ANDROID_MARKET.GOOGLE_GLOBAL);
			Assert.Equal(LANGUAGE.JPN, db.GetCurrentLanguage());
			Assert.Equal("終了", db.GetString(400));

			ExText text = Text(400, Font('終', '了'));
			Assert.Equal("終了", text._text);
			Mesh mesh = text.GetComponent<MeshFilter>().sharedMesh;
			// Two glyphs one unit wide, centred on the line: x from -1 to 1, y from 0.5 to -0.5.
			Assert.Equal(8, mesh.vertices.Length);
			Assert.Equal(new Vector3(-1, 0.5f, 0), mesh.vertices[0]);
			Assert.Equal(new Vector3(1, -0.5f, 0), mesh.vertices[7]);
			Assert.Equal(new int[] { 0, 1, 2, 1, 3, 2, 4, 5, 6, 5, 7, 6 }, mesh.GetTriangles(0));
			// Vertex 3 is the first glyph's lower right: u is 32/256 = 0.125 and v is 1 − 32/256 =
			// 0.875.
			Assert.Equal(new Vector2(0.125f, 0.875f), mesh.uv[3]);
			Assert.Same(text._font._materials[0], text.renderer.sharedMaterial);
			// A new text builds a new mesh and releases the old one.
			text.SetText("了終");
			// A destroyed mesh converts to false, so this shows SetText released the previous
			// mesh.
			Assert.False((bool)mesh);
			Assert.Equal(8, text.GetComponent<MeshFilter>().sharedMesh.vertices.Length);

			Mesh jpn, eng;
			GameObject sign = Sign(out jpn, out eng);
			// After one frame the sign has swapped in the Japanese mesh and material.
			Frames(1);
			Assert.Same(jpn, sign.GetComponent<MeshFilter>().sharedMesh);
			Assert.Equal("jpn", sign.renderer.sharedMaterial.mainTexture.name);
			NoErrors();
		}

		[Fact]
		public void TStoreIsKoreanOnAnyDeviceAnUnknownIdIsEmptyAndGlyphsMissingFromTheFontAreSkipped()
		{
			TextDB db = StartTextDB(ANDROID_MARKET.TSTORE);
			Assert.Equal(LANGUAGE.KOR, db.GetCurrentLanguage());
			Assert.Equal("종료", db.GetString(400));
			Assert.Equal(string.Empty, db.GetString(9999));

			ExFont font = Font('종');
			// The font holds just one glyph, so id 400 gives four vertices, and the unknown id
			// 9999 gives an empty string and an empty mesh.
			Assert.Equal(4, Text(400, font).GetComponent<MeshFilter>().sharedMesh.vertices.Length);
			Assert.Empty(Text(9999, font).GetComponent<MeshFilter>().sharedMesh.vertices);

			Mesh jpn, eng;
			GameObject sign = Sign(out jpn, out eng);
			Mesh authored = sign.GetComponent<MeshFilter>().sharedMesh;
			Frames(1);
			// Korean keeps the sign's own mesh and its kor texture.
			Assert.Same(authored, sign.GetComponent<MeshFilter>().sharedMesh);
			Assert.Equal("kor", sign.renderer.sharedMaterial.mainTexture.name);
			NoErrors();
		}
	}
}
