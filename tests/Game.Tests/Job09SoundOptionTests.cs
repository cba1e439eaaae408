/*
 * Drives the sound option screen of the main menu: a mouse drag on the music slider sets the music
 * volume live, and the back button returns to the main menu, plays the cancel click and writes
 * both volumes to the save file.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job09SoundOptionTests : GameTest
	{
		// The menu scene's sound objects: SoundManager with its two players as children.
		static GameObject SoundManagerObject()
		{
			GameObject go = new GameObject("SoundManager");
			GameObject bgm = new GameObject("Bgm", typeof(AudioSource), typeof(BgmSoundProcess));
			GameObject sfx = new GameObject("Effect", typeof(AudioSource), typeof(EffectSoundProcess));
			bgm.transform.parent = go.transform;
			sfx.transform.parent = go.transform;
			// SoundManager goes on last, once both players are already its children.
			go.AddComponent<SoundManager>();
			return go;
		}

		[Fact]
		public void DraggingTheMusicSliderChangesTheVolumeAndBackSavesIt()
		{
			GameObject sound = SoundManagerObject();
			Camera cam = UiCamera("UiCamera");
			GameObject menu = new GameObject("MainMenuUI");
			new GameObject("title").transform.parent = menu.transform;
			GameObject options = new GameObject("OptionButton");
			options.transform.parent = menu.transform;
			GameObject back = UiButton("button_back", options, -400, -240);
			// The back button and the panel's bgm label start hidden; entering the sound option
			// state must show them, as checked after the switch.
			back.active = false;
			GameObject panel = new GameObject("SoundOption");
			GameObject bgmLabel = UiButton("bgm", panel, -180, 80);
			UiButton("sfx", panel, -180, -70);
			panel.transform.GetChild(0).gameObject.active = false;
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SOUND_OPT);
			Frames(1);
			Assert.True(back.active && bgmLabel.active);

			// The music slider's rect as the state lays it out beside the "bgm" label (GUI y from the
			// top, so the label's screen y is flipped): it ends level with the label.
			Vector3 label = cam.WorldToScreenPoint(bgmLabel.transform.position);
			float x = label.x + 100f * GameData.m_WidthRate, w = 300f * GameData.m_WidthRate;
			float y = Screen.height - label.y - 50f * GameData.m_HeightRate, h = 50f * GameData.m_HeightRate;
			// Press at 20% of the slider's width and at its middle height: y + h/2 is
			// Screen.height - label.y - 25 * m_HeightRate, so the mouse y comes out as label.y +
			// 25 * m_HeightRate.
			Input.mousePosition = new Vector3(x + 0.2f * w, Screen.height - (y + h / 2));
			Input.SetMouseButton(0, true);
			Engine.Step();
			// Moving to 80% while held, then releasing on the next step, leaves the music volume
			// at 0.8; the effect volume stays at 1.
			Input.mousePosition = new Vector3(x + 0.8f * w, Screen.height - (y + h / 2));
			Engine.Step();
			Input.SetMouseButton(0, false);
			Engine.Step();
			Assert.Equal(0.8f, SoundManager.Instance().GetBgmVolume(), 3);
			Assert.Equal(0.8f, sound.GetComponentInChildren<BgmSoundProcess>().audio.volume, 3);
			Assert.Equal(1f, SoundManager.Instance().GetEffectVolume());

			TapObject(cam, back);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);
			Assert.Contains("cancelBtnClick", sound.GetComponentInChildren<EffectSoundProcess>().audio.played);
			ProjectZinVolumeData saved = (ProjectZinVolumeData)SaveLoadHelper.DeserializeObject(typeof(ProjectZinVolumeData),
				File.ReadAllText(Path.Combine(SaveDir, "bb18291kvcsa")));
			Assert.Equal(0.8f, saved.volumeData.bgmVolume, 3);
			Assert.Equal(1f, saved.volumeData.sfxVolume);
			NoErrors();
		}
	}
}
