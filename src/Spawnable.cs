/*
 * Integer identifiers for the kinds of spawnable objects, grouped into ranges with gaps between
 * them: 0 to 5 for pillars, 10 to 12 for pickups, and 15 to 18 for other objects.
 */
using UnityEngine;

public class Spawnable
{
    public const int NormalPillar = 0;
    public const int MiddlePillar = 1;
    public const int TrapPillar = 2;
    public const int MultiPillarSaw = 3;
    public const int ZodiacPillar = 4;
    public const int ShootingPillar = 5;

    public const int Coin = 10;
    public const int SplitWallsPower = 11;
    public const int PickUpLetter = 12;

    public const int Boulder = 15;
    public const int Background = 16;

    public const int StoneWall = 17;
    public const int PillarMark = 18;
}
