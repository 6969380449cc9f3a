/// <summary>
/// Maps a hero's goods id to the monster whose dictionaryId it is; null when none matches.
/// </summary>
public class GoodsToHero {
	public static string Conversion(string goodsId) {
		foreach (MonsterDatum datum in MonsterData.GetInstance ().monsters) {
			if (datum.dictionaryId == goodsId) {
				return datum.id;
			}
		}
		return null;
	}
}
