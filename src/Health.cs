/*
 * Keeps two sliders in step with health values and ends the fight. healths[1] drives sliders[0]
 * and healths[3] drives sliders[1], while healths[0] and healths[2] set their maximums at start.
 * When either current value reaches 0 or below, WinLose records a loss or a win and the title
 * scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Health : MonoBehaviour
{
    public int[] healths;
    public Slider[] sliders;
    void Start()
    {
        SetMaxHealth(healths[0], sliders[0]);
        SetMaxHealth(healths[2], sliders[1]);
    }

    // Update is called once per frame
    void Update()
    {
        SetHealth(healths[1], sliders[0]);
        SetHealth(healths[3], sliders[1]);

        // The loss test comes first, so if both values reach zero in the same frame it counts as a
        // loss.
        if (healths[1] <= 0)
        {
            WinLose.lost = true;
            SceneManager.LoadScene("TitleScene");
        }
        else if (healths[3] <= 0)
        {
            WinLose.won = true;
            SceneManager.LoadScene("TitleScene");
        }
    }

    public void SetHealth(int health, Slider slider)
    {
        slider.value = health;
    }

    public void SetMaxHealth(int health, Slider slider)
    {
        slider.maxValue = health;
        slider.value = health;
    }
}
