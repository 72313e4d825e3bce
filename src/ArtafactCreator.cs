/*
 * Context-menu tool that clears this object's children, then spawns count random prefabs stepping
 * rightward along x, each randomly above or below by DistanceY, parented here at half scale with a
 * random z rotation.
 */
using UnityEngine;

public class ArtafactCreator : MonoBehaviour
{
    public Transform[] prefab;

    public float DistanceMin = 2;
    public float DistanceMax = 10;
    public float DistanceY = 8;

    public int count = 15;

    [ContextMenu("CreateArtefacts")]
    void Create()
    {
        Vector3 pos = transform.position;

        DestroyChilds();

        for (int i=1 ; i <= count ; i++)
        {
            // Steps accumulate, so with the defaults 15 steps of 2 to 10 units span 30 to 150
            // units.
            pos.x += Random.Range(DistanceMin, DistanceMax);
            pos.y = DistanceY * (Random.value > 0.5f ? 1 : -1);

            Transform tr = Instantiate(prefab[Random.Range(0, prefab.Length)] , pos , Quaternion.identity);
            tr.parent = transform;

            tr.localScale = Vector3.one/2;

            Quaternion quat = new Quaternion();
            quat.eulerAngles = new Vector3(0, 0, Random.Range(0f , 360));

            tr.rotation = quat;
        }

    }

    [ContextMenu("DestroyAllChilds")]
    void DestroyChilds()
    {
        int count = transform.childCount;

        // Runs backward because DestroyImmediate removes a child at once, which would shift later
        // indices.
        for (int i=count-1 ; i>=0 ; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }
}
