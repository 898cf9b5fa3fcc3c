/*
 * Shows the current ShootingGame level in this object's UILabel and refreshes it on each level-up,
 * but only when the debug option is on; otherwise Start destroys the object.
 */
using UnityEngine;

class DebugLevel : GPBehavior
{
    private UILabel label;

    private void Start()
    {
        label = GetComponent<UILabel>();

        if (ELMERIA.Config.GetBool("debug"))
        {
            ShootingGame.Instance.onLevelUp += OnLevelUp;
            UpdateLevel();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnLevelUp(int level, LevelPlayParams levelPlayParams)
    {
        UpdateLevel();
    }

    private void UpdateLevel()
    {
        label.text = ShootingGame.Level.ToString();
    }
}
