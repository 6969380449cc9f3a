/// <summary>
/// Scales time by 60 and truncates (1.5 gives 90); count keeps hp unchanged.
/// </summary>
public class Dot {
	public int   time;
	public float count;
	public int   per;
	public Dot(float time, float hp, int per) {
		this.time  = (int)(time * 60);
		this.count = hp;
		this.per   = per;
	}
}
