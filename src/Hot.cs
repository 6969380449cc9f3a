/// <summary>
/// Scales time by 60, then sets count to hp over that times per: hp 30, time 1, per 2 gives 1.
/// </summary>
public class Hot {
	public int    time;
	public float  count;
	public int    per;
	public Hot(float time, float hp, int per) {
		this.time  = (int)(time * 60);
		this.count = hp / this.time * per;
		this.per   = per;
	}
}
