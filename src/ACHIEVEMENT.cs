using UnityEngine;

/// <summary>
/// OpenFeint achievements; OpenFeintManager maps values 0..19 to their online ids, so every value
/// stays in 0..19. Values 4..8 are the five per-floor star achievements, reached only as
/// (ACHIEVEMENT)(4 + floor) from ResultCalculateProcess.
/// </summary>
public enum ACHIEVEMENT
{
	FIRST_STEP = 0,
	BEGGINER = 1,
	MIDDLEMAN = 2,
	MASTER = 3,
	// 4..8 : per-floor star achievements.
	MASTER_OF_INFILTRATE = 9,
	FIRSTSTEP_OF_HIDE = 10,
	PERFECT_INFILTRATE = 11,
	GONE_WITH_WIND = 12,
	USE_ITEM = 13,
	NO_FRUSTATE = 14,
	NEED_TO_PRACTICE = 15,
	HOTDOG = 16,
	FURTUREBOY = 17,
	ONEMOREPLAY = 18,
}
