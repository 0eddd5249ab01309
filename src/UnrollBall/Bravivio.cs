using UnityEngine;
using UnityEngine.UI;

namespace UnrollBall.Bravivio
{
    /// <summary>
    /// Compared with Config.AdStatus: ads show when it equals Show.
    /// </summary>
    public static class AdStatus
    {
        public const int Show = 2;
    }

    public static class Utils
    {
        /// <summary>
        /// The level asset Resources/UnrollBall/Levels/MODE/WORLD/LEVEL (0-based).
        /// </summary>
        public static Level GetLevel(string mode, int world, int level)
        {
            return Resources.Load<Level>("UnrollBall/Levels/" + mode + "/" + world + "/" + level);
        }

        /// <summary>
        /// Plays or stops the music as the music setting says.
        /// </summary>
        public static void SetMusic()
        {
            if (popStar.Config.SharedConfig.MusicOn)
            {
                Music.instance.Play();
            }
            else
            {
                Music.instance.Stop();
            }
        }
    }

    /// <summary>
    /// The board of the play scene: lays out a level's tiles on its size x size grid, one unit a
    /// cell, centred on this object.
    /// </summary>
    public class Board : MonoBehaviour
    {
        public static Board instance;

        void Awake()
        {
            instance = this;
        }

        public void LoadLevel(Level level)
        {
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
            float half = (level.size - 1) / 2f;
            for (int i = 0; i < level.maps.Length; i++)
            {
                TileP data = level.maps[i];
                if (data.type == 0)
                {
                    continue;
                }
                int row = i / level.size;
                int col = i % level.size;
                Tile tile = Instantiate(MonoUtils.instance.tilePrefab, transform);
                tile.transform.localPosition = new Vector3(col - half, half - row, 0);
                tile.Init(row, col, data);
            }
        }
    }

    /// <summary>
    /// One world of the world list, its place in the list being its world number.
    /// </summary>
    public class WorldItem : MonoBehaviour
    {
        public GameObject lockObject;
        public Text progressText;

        void Start()
        {
            UpdateUI();
        }

        public void UpdateUI()
        {
            int world = transform.GetSiblingIndex();
            bool unlocked = Prefs.IsWorldUnlocked(Prefs.currentMode, world);
            lockObject.SetActive(!unlocked);
            progressText.text = Mathf.Min(Prefs.GetUnlockedLevel(Prefs.currentMode, world), Const.NUMLEVEL) + "/" + Const.NUMLEVEL;
        }
    }

    public enum DialogShow
    {
        REPLACE_CURRENT
    }

    public enum DialogType
    {
        Win
    }

    /// <summary>
    /// Makes each dialog from its prefab, UnrollBall/Dialogs/TYPE, under this object.
    /// </summary>
    public class DialogController : MonoBehaviour
    {
        public static DialogController instance;

        private GameObject current;

        void Awake()
        {
            instance = this;
        }

        public void ShowDialog(DialogType type, DialogShow option)
        {
            if (current != null && option == DialogShow.REPLACE_CURRENT)
            {
                Destroy(current);
            }
            current = Instantiate(Resources.Load<GameObject>("UnrollBall/Dialogs/" + type), transform);
        }
    }
}
