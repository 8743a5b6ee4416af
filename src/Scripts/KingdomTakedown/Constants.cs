/// <summary>
/// Holds the game's shared enums and the fixed table of adventures, each entry a read-only record
/// of heading, description, bonus, extra rule and kill targets. Enum values are cast to and from
/// integers elsewhere, so the order of members matters.
/// </summary>
public class Constants
{
	public enum GameState { kGameStateNotStarted, kGameStateStarted, kGameStatePaused, kGameStateEnded }
	
	/// <summary>
	/// Stored as an integer under GameType, so reordering the members changes what saved values
	/// mean.
	/// </summary>
	public enum GameType { kGameTypeNormal, kGameTypeBattles, kGameTypeAdventures }
	
	public enum ExtraType { kExtraNone, kExtraCount }
	
	/// <summary>
	/// EnemyGenerator casts the numbers 1 to 6 to this type, so the six kinds must keep positions 1
	/// to 6 after kEnemyNone.
	/// </summary>
	public enum EnemyType { kEnemyNone, kEnemyHyena, kEnemyElephant, kEnemyHippo, kEnemyCroc, kEnemyCheetah, kEnemyLeopard }
	
	public enum PlayerState { kPlayerIdle, kPlayerWalking, kPlayerRunning, kPlayerDead }
	
	public enum HelpState { kHelpOn, kHelpNoEnemy, kHelpNoClan }
	
	public enum Quality { kQualityHigh, kQualityMedium, kQualityLow }
	
	//the adventures, numbered from 1
	public static AdventuresData[] adventures = new AdventuresData[]
	{
		new AdventuresData ("Hyena Hunt", "Defeat 3 Hyenas", 1000, ExtraType.kExtraNone, 0, new int[] { 3 }, new EnemyType[] { EnemyType.kEnemyHyena }),
		new AdventuresData ("River Kings", "Defeat 2 Hippos and 2 Crocs", 1500, ExtraType.kExtraCount, 2, new int[] { 2, 2 }, new EnemyType[] { EnemyType.kEnemyHippo, EnemyType.kEnemyCroc }),
		new AdventuresData ("Leopard Lair", "Defeat 5 Leopards", 2000, ExtraType.kExtraNone, 0, new int[] { 5 }, new EnemyType[] { EnemyType.kEnemyLeopard })
	};
	
	public class AdventuresData
	{
		string heading, description;
		int bonusValue, extraCount;
		ExtraType extra;
		/// <summary>
		/// killCount and targetType pair by index, so River Kings asks for 2 of kEnemyHippo and 2
		/// of kEnemyCroc.
		/// </summary>
		int[] killCount;
		EnemyType[] targetType;
		
		public AdventuresData(string heading, string description, int bonusValue, ExtraType extra, int extraCount, int[] killCount, EnemyType[] targetType)
		{
			this.heading = heading;
			this.description = description;
			this.bonusValue = bonusValue;
			this.extra = extra;
			this.extraCount = extraCount;
			this.killCount = killCount;
			this.targetType = targetType;
		}
		
		public string Heading()
		{
			return heading;
		}
		
		public string Description()
		{
			return description;
		}
		
		public int BonusValue()
		{
			return bonusValue;
		}
		
		public ExtraType Extra()
		{
			return extra;
		}
		
		public int ExtraCount()
		{
			return extraCount;
		}
		
		/// <summary>
		/// Returns the stored array itself, so a change made through it alters the table entry.
		/// </summary>
		public int[] KillCount()
		{
			return killCount;
		}
		
		public EnemyType[] TargetType()
		{
			return targetType;
		}
	}
}
