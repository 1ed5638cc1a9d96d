using UnityEngine;

//@info - Stats file that contains all the enums for stats. Additiona stats can be added here later

/// <summary>
/// Values are sent as the enum value, so reordering them changes what other clients decode.
/// </summary>
public enum RoundStatEnum {
	/// <summary>
	/// Members take implicit values from declaration order, so add new stats at the end to keep
	/// existing numbers.
	/// </summary>
	Accuracy,
	Assassin,
	Assist,
	Bunny,
	Camper,
	Damage,
	DamageReceiver,
	DiversityKiller,
	FastKill,
	Finisher,
	Grenade,
	HeadShot,
	Hitman,
	Jumper,
	Kill,
	Lucky,
	Melee,
	Rescue,
	Scrooge,
	SharpShooter,
	Sprinter,
	Survivor,
	TieBreaker,
	Precision,
	Kamikaze,
	BunnyJumper
}
