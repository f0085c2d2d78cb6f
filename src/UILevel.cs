/*
 * A level select button that shows a lock overlay when its level number exceeds the saved highest
 * unlocked level, and on selection plays a tap sound and starts the level a quarter second later
 * if still unlocked.
 */
using UnityEngine;

public class UILevel : MonoBehaviour
{

    public int thizLevel;
    public GameObject lockedState;
    public GameObject gameManager;       

    void OnEnable()
    {
        // Defaults to 1 when nothing is saved, so level 1 is always open; a saved 3 unlocks levels
        // 1 to 3.
        int currentLevelUnlocked = PlayerPrefs.GetInt("currentlevel", 1);

        if (thizLevel <= currentLevelUnlocked)
            lockedState.SetActive(false);
        else
            lockedState.SetActive(true);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateLevelState(bool isLocked)
    {
        if (isLocked)
            lockedState.SetActive(true);
        else
            lockedState.SetActive(false);
    }

    public void OnSelectCurrentLevel()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        Invoke("StartCurrentLevel", 0.25f);
    }

    void StartCurrentLevel()
    {
        // The overlay state is read again at start time, so a call to UpdateLevelState during the
        // delay is respected.
        if (!lockedState.activeSelf)
        {
            gameManager.SetActive(true);
            GameManager.getInstance.StartCurrentLevel(thizLevel);
        }
    }
}
