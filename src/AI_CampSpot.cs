using UnityEngine;

/// <summary>
/// Hides the collider and mesh at start; each is optional and switched off only if present.
/// </summary>
public class AI_CampSpot : MonoBehaviour
{
    public CharacterAI owner;

    // Start is called before the first frame update
    void Start()
    {
        Collider collider = GetComponent<Collider>();
        if (collider != null)
        {
            collider.enabled = false;
        }

        MeshRenderer m = GetComponent<MeshRenderer>();
        if (m != null)
        {
            m.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
