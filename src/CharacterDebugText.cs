/*
 * Shows a floating debug label for one Character. Start styles the TextMesh on the same object.
 * Each Update rewrites the text with health, weapon id and state, network id, grounding and
 * velocity, then turns the label to the main camera's heading.
 */
using System;
using UnityEngine;

public class CharacterDebugText : MonoBehaviour
{

    public Character ch;

    TextMesh tm;

    // Use this for initialization
    void Start()
    {
        // Needs a TextMesh on this object, and ch must be assigned before the first Update.
        tm = GetComponent<TextMesh>();
        tm.alignment = TextAlignment.Center;
        tm.characterSize = 0.025f;
        tm.fontSize = 50;
        tm.fontStyle = FontStyle.Bold;
        tm.anchor = TextAnchor.MiddleCenter ;
        tm.color = Color.green;
    }

    // Update is called once per frame
    void Update()
    {
        int id = ch.getNetClientId();
        tm.text = "Health: " + ch.health + Environment.NewLine + "WPid: " + ch.getCurWeaponID() + Environment.NewLine + "WpState: " + ch.wpState.ToString()
            + Environment.NewLine + "NetId: " + id + Environment.NewLine  + " ch.IsGrounded: " + ch.GetComponent<CharacterController>().isGrounded + Environment.NewLine
            + " bOnGround (fixed): " + !ch.isInAir() + Environment.NewLine +" ch.Velocity: " + ch.GetComponent<CharacterController>().velocity + Environment.NewLine;


        Camera cam = Camera.main;
        if (cam != null)
        {
            // Only the camera's Y angle is copied, so the label stays upright and faces the same
            // way as the camera.
            Vector3 p = Vector3.zero;
            p.y = cam.transform.eulerAngles.y;
            transform.eulerAngles = p;
        }

    }
}
