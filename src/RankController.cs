using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rank list: one row of text per entry, place, customer and score.
/// </summary>
public class RankController : MonoBehaviour
{
    public List<Text> rows = new List<Text>();

    public void ShowRank(List<string[]> info)
    {
        foreach (Text row in rows)
        {
            Object.Destroy(row.gameObject);
        }
        rows.Clear();

        foreach (string[] entry in info)
        {
            GameObject row = new GameObject("rank_" + entry[0]);
            row.transform.SetParent(transform);
            Text text = row.AddComponent<Text>();
            text.text = string.Join("  ", entry);
            rows.Add(text);
        }
    }
}
