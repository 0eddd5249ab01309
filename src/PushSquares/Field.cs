/*
 * Runs a push-squares level on a grid where x counts columns from the left and y counts rows from
 * the top. LevelManager loads a level by having GameFieldManager rebuild the cells and then having
 * SquareManager place targets and squares under the same field transform. Move fires MakeStep
 * before moving, so StepManager pushes a snapshot of every square's cell, and fires CompleteLevel
 * once every target holds a matching colour. StepManager restores the latest snapshot on
 * ReturnStep. Both managers hook their signals in Initialize and unhook them in Dispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace PushSquares
{
    /// <summary>
    /// The field's cells: laid out one cellSize apart, centred on the field object; a Blocked cell
    /// can't be entered.
    /// </summary>
    public class GameFieldManager : IInitializable
    {
        [Serializable]
        public class Settings
        {
            public float cellSize = 1f;
            public GameObject cellPrefab;
            public Sprite blockedSprite;
        }

        [Serializable]
        public class SceneObjSettings
        {
            public Transform field;
        }

        private readonly Settings settings;
        private readonly SceneObjSettings scene;
        /// <summary>
        /// Indexed [x, y]; the empty 0 by 0 array makes IsFree false everywhere until Build runs.
        /// </summary>
        private CellType[,] cells = new CellType[0, 0];

        public GameFieldManager(Settings settings, SceneObjSettings scene)
        {
            this.settings = settings;
            this.scene = scene;
        }

        public Transform Field => scene.field;

        //the field stays empty until a level loads
        public void Initialize()
        {
            Clear();
        }

        public void Build(LevelManager.Level level)
        {
            Clear();
            // Width comes from the first row, so a later row longer than the first would index
            // past the array.
            cells = new CellType[level.cells[0].Length, level.cells.Length];
            for (int y = 0; y < level.cells.Length; y++)
            {
                for (int x = 0; x < level.cells[y].Length; x++)
                {
                    // Only '#' marks Blocked; any other character, not just '.', gives an Empty
                    // cell.
                    cells[x, y] = level.cells[y][x] == '#' ? CellType.Blocked : CellType.Empty;
                    // Every cell, blocked or not, gets a cell object; blocked ones only swap in
                    // the blocked sprite.
                    GameObject cell = UnityEngine.Object.Instantiate(settings.cellPrefab, scene.field);
                    cell.transform.localPosition = CellPosition(x, y);
                    if (cells[x, y] == CellType.Blocked)
                        cell.GetComponent<SpriteRenderer>().sprite = settings.blockedSprite;
                }
            }
        }

        public Vector3 CellPosition(int x, int y)
        {
            // Centres the grid on the field origin and flips y so that row 0 is on top. For a 5 by
            // 3 grid with cellSize 1, cell (0, 0) lands at (-2, 1) and cell (4, 2) at (2, -1);
            // with width 4, x runs from -1.5 to 1.5.
            return new Vector3(x - (cells.GetLength(0) - 1) / 2f, (cells.GetLength(1) - 1) / 2f - y, 0) * settings.cellSize;
        }

        public bool IsFree(int x, int y)
        {
            // The bounds checks come first, so the array is never indexed outside the grid; only
            // the cell type counts here, not squares.
            return x >= 0 && y >= 0 && x < cells.GetLength(0) && y < cells.GetLength(1) && cells[x, y] == CellType.Empty;
        }

        /// <summary>
        /// The object of that type on the transform, or null when it isn't one.
        /// </summary>
        public Component DefineFieldObj(Transform obj, FieldObjectTypes type)
        {
            // Only PushedSquare is mapped. GetComponent yields null when the transform has no
            // Square, and every other type returns null.
            if (type == FieldObjectTypes.PushedSquare)
                return obj.GetComponent<Square>();
            return null;
        }

        private void Clear()
        {
            // Unity's Destroy is deferred until after the current frame's update, so the old
            // children still exist while Build adds new ones; squares and targets are removed too,
            // since they share this parent.
            foreach (Transform child in scene.field)
                UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// A square on the field: its cell, colour and the direction it moves in when tapped.
    /// </summary>
    public class Square : MonoBehaviour
    {
        /// <summary>
        /// Grid coordinates are set by SquareManager.Place. The transform position is derived from
        /// them, and SquareAt finds squares by these values alone.
        /// </summary>
        public int x;
        public int y;
        public int color;
        public Direction direction;
    }

    /// <summary>
    /// Moves the squares: a tapped square moves one cell in its own direction, pushing the squares
    /// in its way, unless the last of them would leave the field or enter a Blocked cell. The level
    /// is solved when every target holds a square of its colour.
    /// </summary>
    public class SquareManager : IInitializable, IDisposable
    {
        [Serializable]
        public class Settings
        {
            public GameObject squarePrefab;
            public GameObject targetPrefab;
            /// <summary>
            /// Indexed by the colour numbers in the level data, so every square and target colour
            /// must be below Count.
            /// </summary>
            public List<Color> colors = new List<Color>();
            [Range(0, 1)] public float transparentAlpha = 0.4f;
        }

        private readonly Settings settings;
        private readonly GameFieldManager gfManager;
        private readonly MakeStepSignal.Trigger makeStep;
        private readonly CompleteLevelSignal.Trigger completeLevel;
        private readonly SquaresTransparentSignal signalTransparent;
        private readonly List<Square> squares = new List<Square>();
        private LevelManager.Level level;

        public SquareManager(Settings settings, GameFieldManager gfManager, MakeStepSignal.Trigger makeStep,
            CompleteLevelSignal.Trigger completeLevel, SquaresTransparentSignal signalTransparent)
        {
            this.settings = settings;
            this.gfManager = gfManager;
            this.makeStep = makeStep;
            this.completeLevel = completeLevel;
            this.signalTransparent = signalTransparent;
        }

        public void Initialize()
        {
            signalTransparent.Event += SetTransparent;
        }

        public void Dispose()
        {
            signalTransparent.Event -= SetTransparent;
        }

        public void CreateSquares(LevelManager.Level level)
        {
            this.level = level;
            // Only the list is reset here. The old square objects go when GameFieldManager.Build
            // clears the field, which LevelManager.LoadLevel runs first.
            squares.Clear();
            foreach (LevelManager.Target target in level.targets)
            {
                GameObject t = UnityEngine.Object.Instantiate(settings.targetPrefab, gfManager.Field);
                t.transform.localPosition = gfManager.CellPosition(target.x, target.y);
                t.GetComponent<SpriteRenderer>().color = settings.colors[target.color];
            }
            foreach (LevelManager.SquareData data in level.squares)
            {
                Square square = UnityEngine.Object.Instantiate(settings.squarePrefab, gfManager.Field).GetComponent<Square>();
                square.name = Constants._nameSquare;
                square.color = data.color;
                square.direction = data.direction;
                square.GetComponent<SpriteRenderer>().color = settings.colors[data.color];
                Place(square, data.x, data.y);
                squares.Add(square);
            }
        }

        public void Move(Square square)
        {
            // Up is -1 and Down is +1 because y counts rows downward from the top row.
            int dx = square.direction == Direction.Left ? -1 : square.direction == Direction.Right ? 1 : 0;
            int dy = square.direction == Direction.Up ? -1 : square.direction == Direction.Down ? 1 : 0;
            // Walks from the tapped square through every square directly ahead of it, building the
            // chain to push; pushed squares move in the tapped square's direction, not their own.
            List<Square> pushed = new List<Square> { square };
            Square next;
            while ((next = SquareAt(pushed[pushed.Count - 1].x + dx, pushed[pushed.Count - 1].y + dy)) != null)
                pushed.Add(next);
            Square last = pushed[pushed.Count - 1];
            // Only the cell past the last square is checked, since each other square enters a cell
            // its neighbour leaves. Example: a Right square at (1, 1) with another at (2, 1) moves
            // both if (3, 1) is in bounds and Empty; if (3, 1) is '#' or off the grid, nothing
            // moves and no step is recorded.
            if (!gfManager.IsFree(last.x + dx, last.y + dy))
                return;

            //StepManager keeps the places before the move
            makeStep.Fire();
            foreach (Square s in pushed)
                Place(s, s.x + dx, s.y + dy);

            if (IsSolved())
                completeLevel.Fire();
        }

        public List<Vector2> GetPositions()
        {
            // The snapshot follows the order of the squares list, which is the level data's order.
            return squares.ConvertAll(s => new Vector2(s.x, s.y));
        }

        public void SetPositions(List<Vector2> positions)
        {
            // Pairs positions with squares by index, so a snapshot only fits the square list it
            // was taken from and needs at least as many entries.
            for (int i = 0; i < squares.Count; i++)
                Place(squares[i], (int)positions[i].x, (int)positions[i].y);
        }

        private bool IsSolved()
        {
            foreach (LevelManager.Target target in level.targets)
            {
                // A target counts only when a square of its colour covers it. Squares off targets
                // don't matter, and a level with no targets is solved by any move.
                Square on = SquareAt(target.x, target.y);
                if (on == null || on.color != target.color)
                    return false;
            }
            return true;
        }

        private Square SquareAt(int x, int y)
        {
            return squares.Find(s => s.x == x && s.y == y);
        }

        private void Place(Square square, int x, int y)
        {
            square.x = x;
            square.y = y;
            // A z of -1 sets squares one unit apart on z from the cells and targets, which sit at
            // z 0.
            square.transform.localPosition = gfManager.CellPosition(x, y) + new Vector3(0, 0, -1);
        }

        //transparent squares show the targets under them
        private void SetTransparent(bool on)
        {
            foreach (Square square in squares)
            {
                SpriteRenderer sr = square.GetComponent<SpriteRenderer>();
                Color color = sr.color;
                color.a = on ? settings.transparentAlpha : 1f;
                sr.color = color;
            }
        }
    }

    /// <summary>
    /// The levels and their loading. A level's cells are rows of '.' (empty) and '#' (blocked),
    /// top row first; squares and targets name their cell, colour index and direction.
    /// </summary>
    public class LevelManager
    {
        [Serializable]
        public class Settings
        {
            public List<Level> levels = new List<Level>();
        }

        [Serializable]
        public class Level
        {
            public string[] cells;
            public SquareData[] squares;
            public Target[] targets;
        }

        [Serializable]
        public class SquareData
        {
            public int x;
            public int y;
            public int color;
            public Direction direction;
        }

        [Serializable]
        public class Target
        {
            public int x;
            public int y;
            public int color;
        }

        private readonly Settings settings;
        private readonly GameFieldManager gfManager;
        private readonly SquareManager sqManager;

        public LevelManager(Settings settings, GameFieldManager gfManager, SquareManager sqManager)
        {
            this.settings = settings;
            this.gfManager = gfManager;
            this.sqManager = sqManager;
        }

        //levels past the last one replay the last
        public void LoadLevel(int levelNumber)
        {
            // levelNumber is 1-based and clamped: with 20 levels, 0 loads level 1 and 25 loads
            // level 20 (index 19).
            Level level = settings.levels[Mathf.Clamp(levelNumber, 1, settings.levels.Count) - 1];
            // Build must come first, because its Clear destroys every child of the field,
            // including squares and targets made before it.
            gfManager.Build(level);
            sqManager.CreateSquares(level);
        }

        public void RestartLevel(int levelNumber)
        {
            LoadLevel(levelNumber);
        }
    }

    /// <summary>
    /// The moves made in this level, for stepping back.
    /// </summary>
    public class StepManager : IInitializable, IDisposable
    {
        private readonly SquareManager sqManager;
        private readonly MakeStepSignal signalMakeStep;
        private readonly ReturnStepSignal signalReturnStep;
        /// <summary>
        /// Each entry holds every square's cell from before one move; the top entry is the most
        /// recent.
        /// </summary>
        private readonly Stack<List<Vector2>> steps = new Stack<List<Vector2>>();

        public StepManager(SquareManager sqManager, MakeStepSignal signalMakeStep, ReturnStepSignal signalReturnStep)
        {
            this.sqManager = sqManager;
            this.signalMakeStep = signalMakeStep;
            this.signalReturnStep = signalReturnStep;
        }

        public void Initialize()
        {
            signalMakeStep.Event += OnMakeStep;
            signalReturnStep.Event += OnReturnStep;
        }

        public void Dispose()
        {
            signalMakeStep.Event -= OnMakeStep;
            signalReturnStep.Event -= OnReturnStep;
        }

        public void ClearSteps()
        {
            steps.Clear();
        }

        private void OnMakeStep()
        {
            steps.Push(sqManager.GetPositions());
        }

        private void OnReturnStep()
        {
            if (steps.Count > 0)
                sqManager.SetPositions(steps.Pop());
        }
    }

    /// <summary>
    /// Plays the game's sounds while sound is on.
    /// </summary>
    public class AudioPlayer
    {
        [Serializable]
        public class SceneObjSettings
        {
            public AudioSource audioSource;
        }

        private readonly SceneObjSettings scene;

        public AudioPlayer(SceneObjSettings scene)
        {
            this.scene = scene;
        }

        public void Play(AudioClip clip)
        {
            // The sound setting is read on each call, so a change takes effect on the next sound.
            if (PrefsCenter.IsSoundOn)
                scene.audioSource.PlayOneShot(clip);
        }
    }
}
