/*
 * On enable, or whenever OnGameInputChanged is called, an active object stays active only when
 * platformToShowAt is PC.
 */
using UnityEngine;

public class SwitchVisibilityByPlatform : MonoBehaviour
{
    public enum PlatformType
    {
        PC = 0,
        CONSOLE = 1
    }

    public PlatformType platformToShowAt = PlatformType.CONSOLE;

    private void OnEnable()
    {
        OnGameInputChanged();
    }
    
    private void OnDisable()
    {
    }

    public void OnGameInputChanged()
    {
        // Inactive objects are never reactivated here.
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(platformToShowAt == PlatformType.PC);
        }
    }
}
