/// <summary>
/// Defines game enums for boosts, death causes, continue choices, submenus, minigames, shop items,
/// sound channels and spawnable objects. Some values are explicit and non-sequential.
/// MainMenuSubmenu uses -1 for no menu and is cast to int when shown, ShopItem gives GloryPoints200
/// the value 6, and SpawnableObject leaves gaps. Reordering members can therefore change those
/// numbers.
/// </summary>
public enum Boost
{
	None,
	Smash,
	BulletTime
}

public enum DeathType
{
	None,
	Arrow,
	Boulder,
	Spikes,
	Saw,
	WallSquash,
	Fall
}

public enum EndGameContinueChoice
{
	None,
	PayInGlory,
	WatchAnAd,
	NoContinue
}

public enum MainMenuSubmenu
{
	NoMenu = -1,
	ShopMenu = 0,
	SettingsMenu = 1,
	HighScoreMenu = 2,
	Credits = 3,
	Rewards = 4
}

public enum Minigame
{
	None,
	RushForGlory,
	ArrowField,
	SawField,
	GoldRush
}

public enum ShopItem
{
	GloryPoints20 = 0,
	GloryPoints50 = 1,
	GloryPoints100 = 2,
	GloryPoints200 = 6,
	RemoveAds = 3,
	WatchAnAd = 4,
	Restore = 5
}

public enum Sound
{
	Music,
	Effects
}

public enum SpawnableObject
{
	NormalPillar = 0,
	MiddlePillar = 1,
	TrapPillar = 2,
	MultiPillarSaw = 3,
	ZodiacPillar = 4,
	ShootingPillar = 5,
	Coin = 10,
	SplitWallsPower = 11,
	PickUpLetter = 12,
	LevelSplitter = 13,
	Boulder = 15,
	Background = 16,
	StoneWall = 17,
	PillarMark = 18
}
