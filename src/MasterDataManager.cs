/*
 * Groups one instance of every master data table into a single object: weapons, skills, enemies,
 * the world/area/place/quest hierarchy, events, gacha, growth curves, arts and tags. Each field is
 * created eagerly by its initializer, so none is null unless it is reassigned.
 */
using UnityEngine;

public class MasterDataManager
{
	public WeaponMasterData weapon = new WeaponMasterData();
	public SkillMasterData skill = new SkillMasterData();
	public EvolutionMasterData evolution = new EvolutionMasterData();
	public EnemyMasterData enemy = new EnemyMasterData();
	public WorldMasterData world = new WorldMasterData();
	public AreaMasterData area = new AreaMasterData();
	public PlaceMasterData place = new PlaceMasterData();
	public QuestMasterData quest = new QuestMasterData();
	/// <summary>
	/// Named evnt because event is a reserved C# keyword.
	/// </summary>
	public EventMasterData evnt = new EventMasterData();
	public EventQuestMasterData eventQuest = new EventQuestMasterData();
	public GachaMasterData gacha = new GachaMasterData();
	public GachaScheduleMasterData gachaSchedule = new GachaScheduleMasterData();
	public UserLevelMasterData userLevel = new UserLevelMasterData();
	public GrowthMasterData growth = new GrowthMasterData();
	public GrowthNeedExpMasterData growthNeedExp = new GrowthNeedExpMasterData();
	public GrowthAwardExpMasterData growthAwardExp = new GrowthAwardExpMasterData();
	public GrowthComposePriceMasterData growthComposePrice = new GrowthComposePriceMasterData();
	public BonusMasterData bonus = new BonusMasterData();
	public LimitBreakMasterData limitBreak = new LimitBreakMasterData();
	public LeaderArtMasterData leaderArt = new LeaderArtMasterData();
	public UnitArtMasterData unitArt = new UnitArtMasterData();
	public ArtResultMasterData artResult = new ArtResultMasterData();
	public WeaponTagMasterData weaponTag = new WeaponTagMasterData();
	public EnemyTagMasterData enemyTag = new EnemyTagMasterData();
	
	/// <summary>
	/// Adds nothing beyond the field initializers, which run before this body.
	/// </summary>
	public MasterDataManager()
	{
		
	}
	
}
