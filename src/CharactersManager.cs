/*
 * Spawns characters from an array of prefabs and exposes itself through a static instance.
 * spawnCharacter clones the chosen prefab and adds the movement collider, input, character, audio
 * and animator wrapper components. It marks a local player and creates a main camera when the
 * scene has none, then assigns the shared animator controller. instantiateChute clones the
 * parachute prefab when one is set.
 */
using UnityEngine;

public class CharactersManager : MonoBehaviour
{

    public Material baseClothMat;
    public GameObject[] characters;
    public GameObject pfb_chute;

    public static CharactersManager instance;

    public RuntimeAnimatorController animCtrl;

    public static float CHARACTER_RADIUS = 0.3f;
    public static float CHARACTER_HEIGHT = 1.65f;

    void Awake()
    {
        // Set in Awake, so the instance exists before other scene objects run their Start methods.
        instance = this;
    }

    public GameObject instantiateChute()
    {
        // Returns null instead of cloning when no chute prefab is assigned.
        if(pfb_chute == null)
        {
            return null;
        }
        return (GameObject)GameObject.Instantiate(pfb_chute);
    }

    public GameObject spawnCharacter(int v, Vector3 p, bool bLocalPlayer = true, bool bAddChute = false)
    {
        // v indexes characters directly and is also stored as ch.characterIndex.
        GameObject prefab = characters[v];
        GameObject inst = (GameObject)GameObject.Instantiate(prefab);
        inst.layer = LayerMask.NameToLayer("Character");
        inst.transform.position = p;
        inst.active = true;

        CharacterController cc = inst.AddComponent<CharacterController>();
        cc.height = CHARACTER_HEIGHT;
        cc.radius = CHARACTER_RADIUS;
        cc.slopeLimit = 50.0f;
        // The capsule center sits at half the height plus 0.05: 1.65 / 2 + 0.05 = 0.875, which
        // puts the capsule bottom 0.05 above the object's origin.
        cc.center = new Vector3(0, (cc.height / 2.0f) + 0.05f, 0);
        CharacterInput ips = inst.AddComponent<CharacterInput>();
        Character ch = inst.AddComponent<Character>();
        ch.chrAudio = inst.AddComponent<CharacterAudio>();

       
        if (bLocalPlayer)
        {
            

            PlayerCharacter pc = inst.AddComponent<PlayerCharacter>();
            // if no cameras found in scene, create one
            // (there is not need of any script in this camera)
            if (Camera.main == null)
            {
                GameObject camObj = new GameObject("MyCharacterManagerCam");
                camObj.tag = "MainCamera";
              

                Camera cam = camObj.AddComponent<Camera>();
                camObj.AddComponent<AutoCameraUpdater>();

                camObj.AddComponent<AudioListener>();
                cam.near = 0.1f;

            }
            ch.bLocalPlayer = true;
        }

        ch.characterIndex = v;

       


        // The prefab must carry an Animator. CharacterAnimator can be added before the controller
        // is set because its Start, which fetches the Animator, runs later.
        Animator an = inst.GetComponent<Animator>();

        CharacterAnimator ca = inst.AddComponent<CharacterAnimator>();
        
        an.runtimeAnimatorController = animCtrl;
        
        // Root motion is off, so position comes from the CharacterController rather than from the
        // clips.
        an.applyRootMotion = false;
        


        if(bAddChute)
        {
            ch.enableParachute();
        }


        return inst;


    }

	// Update is called once per frame
	void Update () {
		
	}
}
