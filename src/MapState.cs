public enum MapState
{
	Set,
	Eater,
	ZombieExc,
	AllTeam,
	AllEnemy
}
