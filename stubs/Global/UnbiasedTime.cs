// Stand-in for the unbiased (cheat-proof) time plugin (not the real library): it is the system clock.
using System;

public class UnbiasedTime
{
	static readonly UnbiasedTime instance = new UnbiasedTime();

	public static UnbiasedTime Instance { get { return instance; } }

	public DateTime Now() { return DateTime.Now; }
}
