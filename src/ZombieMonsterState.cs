public enum ZombieMonsterState
{
	Idle,
	Move,
	Attack,
	Skill
}
