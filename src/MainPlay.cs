/*
 * Runs offline match rules each frame while NetGame is disconnected: the game zone shrinks
 * linearly and airdrops spawn on a growing timer. Start shows a mode-specific intro message
 * shortly after load. doPreloadingHack passes every MeshRenderer in the scene through a temporary
 * AssetGPULoader, with garbage collection and unloading of unused assets before and after.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainPlay : MonoBehaviour
{

    float zone_shrinkCurTime = 0f;
    int doneAirDrops = 0;

    float zone_startRadius = 400f;
    float zone_endRadius = 10f;
    float zone_shrinkTotalTime = 120f;
    float aidropTuneSpeedScale = 5f;
    /// <summary>
    /// Timer units drain at aidropTuneSpeedScale per second, so the first drop comes after 30 / 5 =
    /// 6 seconds.
    /// </summary>
    float timeUntilNextAirDrop = 30f;

    void updateAirdropTimer()
    {
        if (NetGame.state != NetGameState.Disconnected)
            return;

        timeUntilNextAirDrop -= Time.deltaTime * aidropTuneSpeedScale;
        if (timeUntilNextAirDrop < 0f)
        {
            doneAirDrops++;
            // The next delay is 60 to 240 units times the number of drops so far, so drops get
            // rarer: 120 units after the first drop is 24 seconds, and after the second it is 48
            // seconds.
            timeUntilNextAirDrop = UnityEngine.Random.RandomRange(60f, 240f) * doneAirDrops;
            // Drops land at a random x and z between 400 and 600.
            System_AirDrop.airDropMgr.doAirDrop(new Vector3(UnityEngine.Random.RandomRange(400, 600), 0f, UnityEngine.Random.RandomRange(400, 600)), 0, 0);
            System_HUD.singleton.TriggerFastNotifcation("Airdrop is on the way!", "", 10f);
        }
    }

    void updateOfflineGameZone()
    {
        if (System_GameZone.gameZone != null)
        {
            zone_shrinkCurTime += Time.deltaTime;
            float factor = zone_shrinkCurTime / zone_shrinkTotalTime;
            factor = Mathf.Clamp01(factor);
            // Linear interpolation from 400 to 10: at 60 seconds the factor is 0.5 and the radius
            // is 205, and the clamp holds it at 10 after 120 seconds.
            float zoneRadius = zone_startRadius + (zone_endRadius - zone_startRadius) * factor;
            System_GameZone.gameZone.SetRadius(zoneRadius);
        }
    }

    void updateOfflineGameLogic()
    {
        updateOfflineGameZone();
        updateAirdropTimer();
    }

    void showStartMessage()
    {
        string text = string.Empty;

        if (AIManager.aiGameMode == AIGameMode.DeathMatch)
        {
            text = "This is Deathmatch - kill everyone!";
        }
        else if (AIManager.aiGameMode == AIGameMode.AllVsPlayer)
        {
            text = "You're the target! Everybody is against you!";
        }
        else if (AIManager.aiGameMode == AIGameMode.TeamDeathMatch)
        {
            text = "This is Team Game! Kill the players from the opposite team!";
        }

        // If the mode matches none of the three, an empty notification is still shown.
        System_HUD.singleton.TriggerFastNotifcation(text, "", 10f);
    }

    // Use this for initialization
    void Start()
    {


        // Invoke looks the method up by name, so renaming showStartMessage breaks this without a
        // compile error.
        this.Invoke("showStartMessage", 0.1f);
    }


    void doPreloadingHack()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        //hack - get all resources from scene and start rendering these meshs for gpu preprocess
        GameObject tempGO = new GameObject("Tmp");
        AssetGPULoader tmpSys = tempGO.AddComponent<AssetGPULoader>();

        MeshRenderer[] allRenderers = FindObjectsOfType<MeshRenderer>();
        if (allRenderers != null)
        {
            for (int i = 0; i < allRenderers.Length; i++)
                preloadMeshRenderer(tmpSys, allRenderers[i]);
        }

        Destroy(tmpSys.gameObject);

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

    }

    void preloadMeshRenderer(AssetGPULoader agl, MeshRenderer mr)
    {
        agl.PreLoadObject(mr.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (NetGame.state == NetGameState.Disconnected)
        {
            updateOfflineGameLogic();
        }
    }
}
