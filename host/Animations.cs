// The animator tables the editor would hold (RuntimeAnimatorController): states, clip lengths, curves, events and trigger transitions.
using UnityEngine;

public static class Animations {

	/// <summary>
	/// A table from two lists. states: "name/length/next" separated by spaces, the first is the
	/// default; next "*" loops, "-" stays at the end. transitions: "trigger>state" from any state
	/// (a looping state restarts itself, which uses the trigger up; a one-shot clip does not start
	/// over), "a,b:trigger>state" from the states listed, "trigger+bool>state" /
	/// "trigger-bool>state" also needing the bool true / false. Played-only tables have none.
	/// </summary>
	public static RuntimeAnimatorController Table(string states, string transitions) {
		RuntimeAnimatorController c = new RuntimeAnimatorController();
		foreach (string s in states.Split(' ')) {
			string[] p = s.Split('/');
			c.states.Add(new AnimatorState { name = p[0], length = float.Parse(p[1]), loop = p[2] == "*", next = p[2] == "*" || p[2] == "-" ? null : p[2] });
		}
		foreach (string s in transitions.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) {
			string[] p = s.Split('>');
			string cond = p[0], from = null, boolName = null;
			bool boolValue = false;
			int colon = cond.IndexOf(':');
			if (colon >= 0) {
				from = cond.Substring(0, colon);
				cond = cond.Substring(colon + 1);
			}
			int b = cond.IndexOfAny(new[] { '+', '-' });
			if (b >= 0) {
				boolName = cond.Substring(b + 1);
				boolValue = cond[b] == '+';
				cond = cond.Substring(0, b);
			}
			bool loops = c.states.Find(x => x.name == p[1]).loop;
			foreach (AnimatorState state in c.states)
				if ((loops || state.name != p[1]) && (from == null || System.Array.IndexOf(from.Split(','), state.name) >= 0))
					c.transitions.Add(new AnimatorTransition { from = state.name, to = p[1], trigger = cond, boolName = boolName, boolValue = boolValue });
		}
		return c;
	}

	public static AnimatorState State(RuntimeAnimatorController c, string name) {
		return c.states.Find(s => s.name == name);
	}

	static void Events(RuntimeAnimatorController c, string state, params AnimationEvent[] events) {
		State(c, state).events.AddRange(events);
	}

	static AnimationEvent E(float time, string function, string parameter = null) {
		return new AnimationEvent(time, function, parameter);
	}

	/// <summary>
	/// The runner (every character uses it). A fall does not cut the fail clips short (their
	/// states read them to the end). The slide shrinks the collider in its middle and
	/// keeps the feet where they are (height/2 - y stays 0.13); the other states hold the
	/// standing values so the slide reads them on its first frame. The bow's clip shoots the
	/// power arrow.
	/// </summary>
	public static RuntimeAnimatorController Player() {
		RuntimeAnimatorController c = Table(
			"run/0.7/* idle/1/* jump/0.9/fall fall/0.5/* land/0.3/run slide/1/run moveLeft/0.3/run moveRight/0.3/run "
			+ "mistakeLeft/0.5/run mistakeRight/0.5/run failfront/1/- failfront02/1/- failLateralLeft/1/- failLateralRight/1/- "
			+ "burn_air/1/* burn_ground/1/* dead/1/- powerbow/1/fall shoot/0.3/run",
			"tRun>run tJump>jump run,idle,jump,land,slide,moveLeft,moveRight,mistakeLeft,mistakeRight,powerbow,shoot:tFall>fall tLand>land tSlide>slide run:tChangeLineLeft>moveLeft run:tChangeLineRight>moveRight "
			+ "tMistakeLeft>mistakeLeft tMistakeRight>mistakeRight tFailFront>failfront tFailFront2>failfront02 "
			+ "tFailLateral+bFailDirectionLeft>failLateralLeft tFailLateral-bFailDirectionLeft>failLateralRight "
			+ "tBurnAss>burn_air tBurnLand>burn_ground tPowerShootBow>powerbow run:tShootArrow>shoot");
		foreach (AnimatorState s in c.states) {
			bool slide = s.name == "slide";
			s.curves["cColliderHeight"] = Curve(4.3f, slide ? 1.6f : 4.3f);
			s.curves["cColliderY"] = Curve(2.02f, slide ? 0.67f : 2.02f);
			s.curves["cColliderRadius"] = Curve(0.95f, slide ? 0.8f : 0.95f);
		}
		State(c, "failLateralLeft").tag = State(c, "failLateralRight").tag = "FailLateral";
		Events(c, "powerbow", E(0.3f, "OnPlayerPowerShootArrow"));
		return c;
	}

	/// <summary>
	/// Standing value, the low value between 10% and 80% of the clip, standing again by 87%.
	/// </summary>
	static AnimationCurve Curve(float stand, float low) {
		return new AnimationCurve(new Keyframe(0f, stand), new Keyframe(0.1f, low), new Keyframe(0.8f, low), new Keyframe(0.87f, stand));
	}

	public static RuntimeAnimatorController Pursuer() {
		return Table("run/0.7/* jump/0.8/run slide/1/run", "tRun>run tJump>jump tSlide>slide");
	}

	public static RuntimeAnimatorController Skeleton() {
		return Table("idle/1/* run/0.8/* swordup/0.5/* attack/1/idle fall/1/- death_bow/1/-",
			"tIdle>idle tRun>run tSwordUp>swordup tAttack>attack tFall>fall");
	}

	/// <summary>Spider, cow and zombie.</summary>
	public static RuntimeAnimatorController Beast() {
		return Table("idle/1/* run/0.6/* death/1/-", "tIdle>idle tRun>run tDeath>death");
	}

	public static RuntimeAnimatorController Chest() {
		return Table("empty/1/* dest/1/-", "");
	}

	public static RuntimeAnimatorController Spikes() {
		RuntimeAnimatorController c = Table("spikes/2/*", "");
		Events(c, "spikes", E(0.5f, "OnEventPlaySound"));
		return c;
	}

	/// <summary>
	/// The dragon's body: the fireball clip spits one ball, the damaged clip gives the
	/// interrupted clip back.
	/// </summary>
	public static RuntimeAnimatorController Dragon() {
		RuntimeAnimatorController c = Table(
			"idle/1/* fly/1/* fireball/1.5/idle damaged/0.5/- dead/2/- moveLeft/0.5/* moveRight/0.5/*",
			"tIdle>idle tFly>fly tAttack>fireball tDamaged>damaged tDead>dead tMoveLeft>moveLeft tMoveRight>moveRight");
		Events(c, "fireball", E(0.5f, "OnShouldSpawnFireBallEvent"));
		Events(c, "damaged", E(1f, "OnDamagedFinished"));
		return c;
	}

	/// <summary>
	/// The dragon's flight paths (on goDragon): the entrance shows the dragon, the fly-bys throw
	/// fans of balls; each ends with OnAnimationFinished.
	/// </summary>
	public static RuntimeAnimatorController DragonFly() {
		RuntimeAnimatorController c = Table("empty/1/* Intro/3/empty flyby1/4/empty flyby2/4/empty flyby3/5/empty", "");
		Events(c, "Intro", E(0.02f, "SetActiveDragon"), E(0.8f, "ShowDust"), E(0.99f, "OnAnimationFinished"));
		Events(c, "flyby1", E(0.05f, "OnEventChangeLocalAnimationToFly"), E(0.4f, "SpecialAttackProjectiles", "5-60"),
			E(0.8f, "OnEventChangeLocalAnimationToIdle"), E(0.99f, "OnAnimationFinished"));
		Events(c, "flyby2", E(0.05f, "OnEventChangeLocalAnimationToFly"), E(0.3f, "SpecialAttackProjectiles", "3-30"),
			E(0.6f, "SpecialAttackProjectilesVertical", "3-20"), E(0.8f, "OnEventChangeLocalAnimationToNormalAttack"), E(0.99f, "OnAnimationFinished"));
		Events(c, "flyby3", E(0.05f, "OnEventChangeLocalAnimationToFly"), E(0.5f, "SpecialAttackProjectiles", "4-40"),
			E(0.85f, "OnEventChangeLocalAnimationToIdle"), E(0.99f, "OnAnimationFinished"));
		return c;
	}
}
