/*
 * Checks the scenery setup that depends on stage and device. ChangeSkin picks floor and wall
 * textures from GameData.CurrentStage. ShaderCheckByDevice switches both character materials to
 * Unlit/Texture on a low shader level, and UvAnimation and ShopBGForUVAnimation scroll texture
 * offsets each frame. Scenery sets the stage and SystemInfo.graphicsShaderLevel before BuildLevel,
 * so the components read them when they start. Dispose puts the shader level back to 30 for the
 * next test.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job33SkinsTests : NinjaLevelTest
	{
		/// <summary>
		/// Both are kept as fields so that a test can read the loaded assets after
		/// ShaderCheckByDevice has changed their shaders.
		/// </summary>
		Material characterAll;
		Material snake;

		public override void Dispose()
		{
			SystemInfo.graphicsShaderLevel = 30;
			base.Dispose();
		}

		static Texture2D[] Skins(string name)
		{
			// Three textures named name0, name1 and name2; the tests tell which index ChangeSkin
			// picked by the texture's name.
			Texture2D[] skins = new Texture2D[3];
			for (int i = 0; i < 3; i++)
			{
				skins[i] = new Texture2D(4, 4);
				skins[i].name = name + i;
			}
			return skins;
		}

		static GameObject Floor(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			return go;
		}

		// The stage's floor and walls, the skin switcher, the device check on the two character
		// materials, and scrolling water with its sound.
		GameObject Scenery(int stage, int shaderLevel)
		{
			GameData.CurrentStage = stage;
			SystemInfo.graphicsShaderLevel = shaderLevel;
			BuildLevel();
			Floor("round_oct");
			Floor("wall_oct");
			ChangeSkin skin = new GameObject("ChangeSkin").AddComponent<ChangeSkin>();
			skin.roundTextures = Skins("round");
			skin.wallTextures = Skins("wall");
			characterAll = (Material)Resources.Load("Materials/characterAll");
			snake = (Material)Resources.Load("Ninja/Materials/snake-Standard_4");
			Player.transform.Find("Ninja").gameObject.AddComponent<MeshRenderer>().sharedMaterial = characterAll;
			ShaderCheckByDevice check = new GameObject("ShaderCheck").AddComponent<ShaderCheckByDevice>();
			check.characterAllSet = characterAll;
			check.anotherCharacter = snake;
			GameObject water = Floor("Water");
			water.AddComponent<AudioSource>().loop = true;
			water.AddComponent<UvAnimation>().uvAnimationRate = new Vector2(0.5f, 0f);
			return water;
		}

		static Texture MainTex(string name)
		{
			return GameObject.Find(name).renderer.material.GetTexture("_MainTex");
		}

		[Fact]
		public void AChapterTwoStageOnALowEndDeviceGetsItsSkinsUnlitShadersAndScrollingWater()
		{
			// Stage 14 on shader level 10 is expected to give skin index 1 and unlit character
			// shaders.
			GameObject water = Scenery(14, 10);
			water.audio.clip = (AudioClip)Resources.Load("Sound/Effect/fire");
			water.audio.Play();
			GameObject flag = new GameObject("Flag");
			flag.AddComponent<Animation>().wrapMode = WrapMode.Loop;
			flag.AddComponent<ObjectAnimationPlayer>().aniName = "Wave";
			GameObject shopBg = Floor("ShopBG");
			shopBg.AddComponent<ShopBGForUVAnimation>();
			StartGame();
			Assert.Equal("round1", MainTex("round_oct").name);
			Assert.Equal("wall1", MainTex("wall_oct").name);
			// ChangeSkin removes its own object once the skins have been applied.
			Assert.Null(GameObject.Find("ChangeSkin"));
			Assert.Equal("Unlit/Texture", Player.transform.Find("Ninja").renderer.sharedMaterial.shader.name);
			Assert.Equal("Unlit/Texture", snake.shader.name);
			Assert.True(flag.animation.IsPlaying("Wave"));

			Material sea = water.renderer.material;
			Vector2 offset = sea.GetTextureOffset("_MainTex");
			Frames(50);
			// At a rate of 0.5 per second, 50 frames add exactly 0.5 to the offset, so each frame
			// advances one fiftieth of a second.
			Assert.Equal(offset.x + 0.5f, sea.GetTextureOffset("_MainTex").x, 3);
			Assert.Equal(0f, sea.GetTextureOffset("_MainTex").y);
			// The component also sets the texture scale to (1, 0.5).
			Assert.Equal(new Vector2(1f, 0.5f), sea.GetTextureScale("_MainTex"));
			Assert.True(water.audio.isPlaying);
			Vector2 bg = shopBg.renderer.material.GetTextureOffset("_MainTex");
			Frames(50);
			// ShopBGForUVAnimation moves the offset by 1 on both axes over the same 50 frames.
			Assert.Equal(bg.x + 1f, shopBg.renderer.material.GetTextureOffset("_MainTex").x, 3);
			Assert.Equal(bg.y + 1f, shopBg.renderer.material.GetTextureOffset("_MainTex").y, 3);
			NoErrors();
		}

		[Fact]
		public void AStagePastTheLastSkinFallsBackToTheThirdAndACapableDeviceKeepsItsShaders()
		{
			// Stage 50 has no skin of its own, so ChangeSkin logs an index error and falls back to
			// index 2.
			GameObject water = Scenery(50, 30);
			water.renderer.enabled = false;
			// Console output is redirected to catch the log message, and the finally block
			// restores it even if a frame throws.
			System.IO.TextWriter console = System.Console.Out;
			System.IO.StringWriter log = new System.IO.StringWriter();
			System.Console.SetOut(log);
			try
			{
				Frames(50);
			}
			finally
			{
				System.Console.SetOut(console);
			}
			Assert.Contains("Idx Error in ChangeSkin.", log.ToString());
			Assert.Equal("round2", MainTex("round_oct").name);
			Assert.Equal("wall2", MainTex("wall_oct").name);
			Assert.NotEqual("Unlit/Texture", characterAll.shader.name);
			Assert.NotEqual("Unlit/Texture", snake.shader.name);
			// Reading sharedMaterial does not create a material instance; the offset stayed at
			// zero while the renderer was hidden.
			Assert.Equal(new Vector2(0f, 0f), water.renderer.sharedMaterial.GetTextureOffset("_MainTex"));
			water.renderer.enabled = true;
			Frames(1);
			// Time kept counting while the offset was not written: 51 frames at rate 0.5 give 0.51
			// once the renderer is visible again.
			Assert.Equal(0.51f, water.renderer.material.GetTextureOffset("_MainTex").x, 3);
			NoErrors();
		}
	}
}
