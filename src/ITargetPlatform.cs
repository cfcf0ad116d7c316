/*
 * Input contract for one input platform. It exposes movement and camera axes, button states, and
 * prompt textures for each action. Lifecycle hooks cover start, per-frame update and device
 * changes. Axis helpers cover idle checks and dead-zone handling.
 */
using UnityEngine;

public interface ITargetPlatform
{
    string PlatformName
    {
        get;
    }

    /// <summary>
    /// Primary and secondary axes are separate reads; updateAxis applies the dead zone to them.
    /// </summary>
    float AxisHorizontal
    {
        get;
    }
    float AxisVertical
    {
        get;
    }
    float SecondaryAxisHorizontal
    {
        get;
    }
    float SecondaryAxisVertical
    {
        get;
    }
    bool CameraReset
    {
        get;
    }

    /// <summary>
    /// Each action has a plain state and a Down variant, plus a Texture2D for showing its button.
    /// </summary>
    bool Jump
    {
        get;
    }
    bool JumpDown
    {
        get;
    }
    Texture2D JumpImage
    {
        get;
    }
    bool Attack
    {
        get;
    }
    bool AttackDown
    {
        get;
    }
    Texture2D AttackImage
    {
        get;
    }
    bool Interaction
    {
        get;
    }
    bool InteractionDown
    {
        get;
    }
    Texture2D InteractionImage
    {
        get;
    }
    bool Fart
    {
        get;
    }
    bool FartDown
    {
        get;
    }
    Texture2D FartImage
    {
        get;
    }
    bool NextPlayer
    {
        get;
    }
    Texture2D NextPlayerImage
    {
        get;
    }

    bool PreviousPlayer
    {
        get;
    }
    Texture2D PreviousPlayerImage
    {
        get;
    }

    bool Start
    {
        get;
    }
    bool Back
    {
        get;
    }

    void onStart();
    void onUpdate();
    void onDeviceChange();

    bool isIdle();
    bool hasAxisInput(float deadZone);      // ignore deadzone settings
    void updateCameraSensitivity();
    void updateAxis();              // apply dead zone
}
