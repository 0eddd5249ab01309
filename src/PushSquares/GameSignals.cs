/*
 * Zenject signal types for gameplay events; code fires a signal through its nested Trigger.
 * SquaresTransparentSignal carries a bool.
 */
using Zenject;


namespace PushSquares
{
	public class StarHoverSignal : Signal { public class Trigger : TriggerBase { } }


	public class StarUnHoverSignal : Signal { public class Trigger : TriggerBase { } }


	public class CompleteLevelSignal : Signal { public class Trigger : TriggerBase { } }


	/// <summary>
	/// The int is the level number; GameController stores it as CurrentLevel and loads it through
	/// PreGame.
	/// </summary>
	public class LoadChoosenLevelSignal : Signal<int> { public class Trigger : TriggerBase { } }
	

	public class RestartSignal : Signal { public class Trigger : TriggerBase { } }


	public class SquaresTransparentSignal : Signal<bool> { public class Trigger : TriggerBase { } }


	public class FinishedRewardedAd : Signal { public class Trigger : TriggerBase { } }


	public class MakeStepSignal : Signal { public class Trigger : TriggerBase { } }


	public class ReturnStepSignal : Signal { public class Trigger : TriggerBase { } }


	public class NextLevelSignal : Signal { public class Trigger : TriggerBase { } }
}
