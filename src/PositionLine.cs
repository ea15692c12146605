/*
 * Marks a distance on the track. Show places this object pos units right of the player layer at
 * the smoke layer's height and labels it with the best-distance text; a pos of 0 leaves it hidden.
 */
using UnityEngine;

public class PositionLine : MonoBehaviour
{
    [SerializeField]
    private LocalizationKey LCK_BestPosition;

    public void Show(int pos)
    {
        NewGameManager gameManager = Singleton<NewGameManager>.Instance;
        gameObject.SetActive(true);
        if (pos == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        transform.position = new Vector3(
            pos + gameManager.layerPlayer.transform.position.x,
            gameManager.layerSmoke.position.y,
            0f);
        // The localization key is filled with pos as its argument, so the label shows the same
        // number used for placement.
        LCK_BestPosition.Set("RESULT_BESTDISTANCE", pos.ToString());
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
