using UnityEngine;

/// <summary>
/// The cell colours, and the component added to a recruited monster's object when it joins the
/// legion.
/// </summary>
public class CooperationSprite : MonoBehaviour
{
    public static Color yellow = new Color(1f, 0.84f, 0.35f, 1f);
    public static Color gray = new Color(0.6f, 0.6f, 0.6f, 1f);
    public static Color white = new Color(1f, 1f, 1f, 1f);
    public static Color orange = new Color(1f, 0.55f, 0.2f, 1f);
    public static Color purple = new Color(0.6f, 0.35f, 0.85f, 1f);

    /// <summary>
    /// Gives the cells of ally id the ally colour, or white while it is the selected ally (a
    /// selected monster stays selected when it joins).
    /// </summary>
    public void Init(string id)
    {
        Ally ally = GameData.GetInstance().allies.Find(a => a.id.Equals(id));
        Color color = GameData.GetInstance().selectedAlly == ally ? white : yellow;
        for (int i = 0; i < ally.capacity.Count; i++)
        {
            transform.Find(i.ToString()).GetComponent<SpriteRenderer>().color = color;
        }
    }
}
