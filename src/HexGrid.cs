/*
 * Fills a hexagon-shaped area of axial cells around the origin with random instances of spawnThis
 * under spawnTo. This happens once at Start and again from the inspector context menu. For each
 * cell it converts (q, r) to a 2D position. It skips the cell if a collider with a Hex component
 * already sits there, and otherwise spawns a hex with about a 5% chance. OnDrawGizmos outlines the
 * same set of cells in the editor.
 */
using UnityEngine;

public class HexGrid : MonoBehaviour
{
    public Transform spawnThis;
    public Transform spawnTo;

    public int map_radius = 5;
    public float radius = 0.5f;

    void Start()
    {
        Spawn();
    }

    [ContextMenu("Spawn")]
    void Spawn()
    {
        // DestroyChildren is called on spawnTo before the new pass.
        spawnTo.DestroyChildren();

        // For each q, r runs only over values that keep |q|, |r| and |q+r| within map_radius. With
        // map_radius 1 and q = -1, r1 = max(-1, 0) = 0 and r2 = min(1, 2) = 1, so r takes the
        // values 0 and 1. Radius 1 gives 7 cells in all, and radius 5 gives 91.
        for (int q = -map_radius; q <= map_radius; q++)
        {
            int r1 = Mathf.Max(-map_radius, -q - map_radius);
            int r2 = Mathf.Min(map_radius, -q + map_radius);
            for (int r = r1; r <= r2; r++)
            {
                if (CheckOverlap(q, r) == false)
                {
                    // Random.value lies in [0, 1], so roughly one free cell in twenty gets a hex.
                    if (Random.value > 0.95f)
                    {
                        var obj = Instantiate(spawnThis, Vector3.zero, Quaternion.identity, spawnTo);
                        Hex hex = obj.GetComponent<Hex>();
                        // The third argument is passed for completeness. Hex derives S itself.
                        hex.SetCell(q, r, -q - r);

                        var pos = hex_to_pixel(hex);
                        hex.SetPosition(pos);
                        obj.gameObject.name = string.Format("Hex_{0}_{1}", q, r);
                    }
                }
            }
        }
    }

    // Hex Horizontal math
    Vector2 hex_to_pixel(Hex hex)
    {
        // Axial-to-2D conversion scaled by radius. The y term is negated, so larger r moves down.
        // The division by 2f keeps the half step for odd r. For example, radius 0.5, q 1 and r 2
        // give x = sqrt(3)*2*0.5 ≈ 1.732 and y = -1.5.
        float x = Mathf.Sqrt(3) * (hex.Q + hex.R / 2f) * radius;
        float y = (3f / 2f) * hex.R * radius * (-1);
        return new Vector2(x, y);
    }

    // Hex Horizontal math
    Vector2 hex_to_pixel(int q, int r)
    {
        // Same formula from raw coordinates. CheckOverlap and the gizmos use it for cells that
        // have no Hex yet.
        float x = Mathf.Sqrt(3) * (q + r / 2f) * radius;
        float y = (3f / 2f) * r * radius * (-1);
        return new Vector2(x, y);
    }

    bool CheckOverlap(int q, int r)
    {
        bool overlap = false;
        var pos = hex_to_pixel(q, r);
        // Probes a circle a third of radius wide at the cell centre. A cell counts as occupied
        // only if a hit collider's object has a Hex component, so hexes without colliders are not
        // seen.
        Collider2D[] cols = Physics2D.OverlapCircleAll(pos, radius / 3f);
        foreach (var col in cols)
        {
            Hex h = col.GetComponent<Hex>();
            if (h)
            {
                overlap = true;
            }
        }
        return overlap;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;
        for (int q = -map_radius; q <= map_radius; ++q)
        {
            int r1 = Mathf.Max(-map_radius, -q - map_radius);
            int r2 = Mathf.Min(map_radius, -q + map_radius);
            for (int r = r1; r <= r2; ++r)
            {
                var pos = hex_to_pixel(q, r);
                // Gizmo circles use the same radius / 3 as the overlap probe, so they show the
                // area that each check covers.
                Gizmos.DrawWireSphere(new Vector3(pos.x, hex_to_pixel(q, r).y, 0), radius / 3f);
            }
        }
    }
}
