/*
 * Toggle subclass that, in play mode, shows its graphic's GameObject only while on. It also sets
 * the target graphic's color directly: disabledColor when off and normalColor when on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ToggleTab : Toggle
{
    protected override void OnEnable()
    {
        base.OnEnable();

        // The listener is added on enable and removed on disable, so repeated enabling never
        // registers it twice.
        this.onValueChanged.AddListener(OnToggleStateChanged);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        this.onValueChanged.RemoveListener(OnToggleStateChanged);
    }

    protected void OnToggleStateChanged(bool state)
    {
        // Avoid running in edit mode.
        if (!IsActive() || !Application.isPlaying)
            return;

        // Set Graphic enable state as per the toggle.
        
        graphic.gameObject.SetActive(state);
        if (!state)
            targetGraphic.color = colors.disabledColor;
            
        else targetGraphic.color = colors.normalColor;
    }
}
