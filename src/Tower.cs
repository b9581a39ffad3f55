/// <summary>
/// A hero's base stats and their growth per level, filled by CSVReader.getHero.
/// </summary>
public class Tower {

	public float atkPower;
	public float normalAtk;
	public float atkRange;
	public float AtkPerLevel;
	public float SkillPerLevel;
	public float RangePerLevel;
}
