/*
 * A mission that is generated randomly the first time its index is seen, stored under
 * "missions.{index}" keys and advanced by game events matching its type. Progress is split into
 * start, the banked amount, and current, the amount gained in the running game; Fix moves current
 * into start and saves. PROGRESSIVE missions keep banking across games. GAMES missions must reach
 * their target within a fixed number of games and lose their progress otherwise. Reaching the
 * target moves the mission to COMPLETE and notifies the environment.
 */
namespace Telretor.Application.Misc {
	using System;
	using Math = Telretor.Math;
	using UnityEngine;

	public class Mission {
		public Behaviour behaviour;
		public Values values;
		public State state;
		public Type type;
		public int index;
		public int games;
		public int currency;

		/// <summary>
		/// Set when a GAMES mission has used up its games, so the delayed callback in OnFinish
		/// wipes progress. It is not stored, and Load clears it.
		/// </summary>
		public bool reset;

		public Controller controller;

		public Mission (Controller controller, int index) {
			this.controller = controller;
			this.index = index;

			// Load must run after index is set, since every storage key and the generation rules
			// depend on it.
			Load();
		}

		public enum Behaviour {
			NONE, GAMES, PROGRESSIVE, ONCE
		}

		public enum State {
			NONE, NORMAL, COMPLETE
		}

		public enum Type {
			NONE, GAMES, CURRENCY, SCORE, JUMP, BOOST
		}

		public struct Values {
			public int start;
			public int complete;
			public int current;
			public int games;
			public int plays;
			public int attempts;
			public int currency;
		}

		protected virtual void OnNormal () {}
		/// <summary>
		/// Banks current into start and saves as soon as the mission completes.
		/// </summary>
		protected virtual void OnComplete () {
			controller.environment.OnMissionComplete();
			Fix();
		}

		public virtual void OnMenu () {}
		public virtual void OnGame () {
			// Banks any leftover progress when a game starts. A GAMES-type mission counts the game
			// itself as one unit of progress.
			values.start += values.current;
			values.current = 0;

			switch(type) {
				case Type.GAMES:
					Update(1);
				break;
			}
		}

		/// <summary>
		/// Acts only when the controller is in one of the four listed states. A NORMAL mission
		/// counts the play and the attempt, then 0.1 seconds later either wipes or banks progress.
		/// When a GAMES mission reaches its game limit, reset is set before that callback runs, so
		/// progress is wiped; e.g. with games 3, the third finished game sets plays to 3 and
		/// progress restarts from zero. Save runs before the callback, storing the new counts.
		/// </summary>
		public virtual void OnFinish () {
			switch(controller.state) {
				case Controller.State.LOSE:
				case Controller.State.GAME:
				case Controller.State.REVIVE:
				case Controller.State.PROMOTION:
					switch(state) {
						case State.NORMAL:
							values.plays++;
							values.attempts++;

							controller.Sequence(
								controller.Delay(0.1f),
								controller.Finish(() => {
									if(reset) {
										Reset();
									} else {
										Fix();
									}
								})
							);

							if(behaviour == Behaviour.GAMES && values.plays >= values.games) {
								reset = true;
								Fix();
							}

							Save();
						break;
						case State.COMPLETE:
							controller.Sequence(
								controller.Delay(0.1f),
								controller.Finish(() => {
									Fix();
								})
							);
						break;
					}
				break;
			}
		}

		public virtual void OnRevive () {}
		public virtual void OnStore () {}
		public virtual void OnRent () {}
		public virtual void OnMore () {}
		public virtual void OnWheel () {}
		public virtual void OnCapture () {}
		public virtual void OnPromotion () {}
		/// <summary>
		/// Each event handler forwards only when the event matches the mission type. Update itself
		/// ignores missions that are not NORMAL.
		/// </summary>
		public virtual void OnCurrency (int value) {
			switch(type) {
				case Type.CURRENCY:
					Update(value);
				break;
			}
		}
		public virtual void OnScore (int value) {
			switch(type) {
				case Type.SCORE:
					Update(value);
				break;
			}
		}
		public virtual void OnJump (int value) {
			switch(type) {
				case Type.JUMP:
					Update(value);
				break;
			}
		}
		public virtual void OnBoost (int value) {
			switch(type) {
				case Type.BOOST:
					Update(value);
				break;
			}
		}

		public virtual int GetIndex () {
			return index;
		}

		/// <summary>
		/// GAMES-behaviour texts show the full window while reset is pending, after completion or
		/// before any play. Otherwise they show the games left; games 3 with plays 1 shows 2 left.
		/// A GAMES-type mission ignores behaviour. Any type or behaviour without a case returns an
		/// empty string.
		/// </summary>
		public virtual string GetDescription () {
			int complete = values.complete;
			int games = values.games;
			int games_left = values.games - values.plays;

			switch(type) {
				case Type.GAMES:
					return string.Format("进行 {0} 游戏", complete);
				case Type.CURRENCY:
					switch(behaviour) {
						case Behaviour.GAMES:
							if(reset || state == State.COMPLETE || values.plays == 0) {
								return string.Format("在 {1} 局内收集 {0} 钻石", complete, games);
							} else {
								return string.Format("收集 {0} 钻石 (还剩 {1} 局)", complete, games_left);
							}
						case Behaviour.PROGRESSIVE:
							return string.Format("收集 {0} 钻石", complete);
					}
				break;
				case Type.SCORE:
					switch(behaviour) {
						case Behaviour.GAMES:
							if(reset || state == State.COMPLETE || values.plays == 0) {
								return string.Format("在 {1} 局内获得 {0} 点数", complete, games);
							} else {
								return string.Format("获得 {0} 点数 (还剩 {1} 局)", complete, games_left);
							}
						case Behaviour.PROGRESSIVE:
							return string.Format("获得 {0} 点数", complete);
					}
				break;
				case Type.JUMP:
					switch(behaviour) {
						case Behaviour.GAMES:
							if(reset || state == State.COMPLETE || values.plays == 0) {
								return string.Format("在 {1} 局内跳跃 {0} 次", complete, games);
							} else {
								return string.Format("跳跃 {0} 次 (还剩 {1} 局)", complete, games_left);
							}
						case Behaviour.PROGRESSIVE:
							return string.Format("跳跃 {0} 次", complete);
					}
				break;
				case Type.BOOST:
					switch(behaviour) {
						case Behaviour.GAMES:
							if(reset || state == State.COMPLETE || values.plays == 0) {
								return string.Format("在 {1} 局内冲刺 {0} 次", complete, games);
							} else {
								return string.Format("冲刺 {0} 次 (还剩 {1} 局)", complete, games_left);
							}
						case Behaviour.PROGRESSIVE:
							return string.Format("冲刺 {0} 次", complete);
					}
				break;
			}

			return string.Empty;
		}

		/// <summary>
		/// Hooks run only on a real transition, so a mission already COMPLETE does not notify the
		/// environment again.
		/// </summary>
		protected virtual void ChangeState (State state) {
			if(this.state != state) {
				this.state = state;

				switch(this.state) {
					case State.NORMAL:
						OnNormal();
					break;
					case State.COMPLETE:
						OnComplete();
					break;
				}
			}
		}

		protected virtual void Fix () {
			values.start += values.current;
			values.current = 0;

			Save();
		}

		/// <summary>
		/// Clears progress and plays but keeps the type, target, games and attempts, so the same
		/// mission starts over.
		/// </summary>
		protected virtual void Reset () {
			reset = false;
			values.start = 0;
			values.current = 0;
			values.plays = 0;

			Save();
		}

		/// <summary>
		/// Create reports whether the mission was just generated; if so the new mission is saved,
		/// otherwise every stored field is read back. current is not stored and starts at zero.
		/// </summary>
		protected virtual void Load () {
			if(!Create()) {
				reset = false;
				behaviour = (Behaviour)Storage.GetInt(string.Format("missions.{0}.behaviour", index));
				state = (State)Storage.GetInt(string.Format("missions.{0}.state", index));
				type = (Type)Storage.GetInt(string.Format("missions.{0}.type", index));
				values.complete = Storage.GetInt(string.Format("missions.{0}.values.complete", index));
				values.start = Storage.GetInt(string.Format("missions.{0}.values.start", index));
				values.games = Storage.GetInt(string.Format("missions.{0}.values.games", index));
				values.plays = Storage.GetInt(string.Format("missions.{0}.values.plays", index));
				values.attempts = Storage.GetInt(string.Format("missions.{0}.values.attempts", index));
				values.currency = Storage.GetInt(string.Format("missions.{0}.values.currency", index));
			} else {
				Save();
			}
		}

		protected virtual void Save () {
			// This flag key marks the index as generated, which is what Create checks.
			Storage.SetInt(string.Format("missions.{0}", index), 1);
			Storage.SetInt(string.Format("missions.{0}.behaviour", index), (int)behaviour);
			Storage.SetInt(string.Format("missions.{0}.state", index), (int)state);
			Storage.SetInt(string.Format("missions.{0}.type", index), (int)type);
			Storage.SetInt(string.Format("missions.{0}.values.complete", index), values.complete);
			Storage.SetInt(string.Format("missions.{0}.values.start", index), values.start);
			Storage.SetInt(string.Format("missions.{0}.values.games", index), values.games);
			Storage.SetInt(string.Format("missions.{0}.values.plays", index), values.plays);
			Storage.SetInt(string.Format("missions.{0}.values.attempts", index), values.attempts);
			Storage.SetInt(string.Format("missions.{0}.values.currency", index), values.currency);
			Storage.Save();
		}

		/// <summary>
		/// Generates only when the flag key is zero. The type is redrawn until it differs from the
		/// types stored for the two previous indices.
		/// </summary>
		protected virtual bool Create () {
			if(Storage.GetInt(string.Format("missions.{0}", index)) == 0) {
				bool redraw = true;
				State state = State.NORMAL;
				Type type = (Type)Math.Random(1, 5);

				while(redraw) {
					redraw = false;
					state = State.NORMAL;
					type = (Type)Math.Random(1, 5);

					if(Storage.GetInt(string.Format("missions.{0}.type", index -2)) == (int)type) {
						redraw = true;
					}

					if(Storage.GetInt(string.Format("missions.{0}.type", index -1)) == (int)type) {
						redraw = true;
					}
				}

				Behaviour behaviour = Behaviour.NONE;
				// Below index 7, missions always get PROGRESSIVE behaviour and smaller targets;
				// the GAMES type is PROGRESSIVE at any index. For later indices Math.Probably(50)
				// chooses between the two behaviours. Under GAMES behaviour the target scales with
				// the number of games, e.g. a SCORE mission with games 3 and multiplier 2 needs
				// 6000 points.
				int currency = Math.Random(2, 5) * 10;
				int games = 0;
				int complete = 0;

				switch(type) {
					case Type.GAMES:
						behaviour = Behaviour.PROGRESSIVE;
						complete = index < 7 ? 2 : Math.Random(2, 6);
					break;
					case Type.CURRENCY:
						if(index < 7 || Math.Probably(50)) {
							behaviour = Behaviour.PROGRESSIVE;
							complete = (index < 7 ? Math.Random(1, 2) : Math.Random(1, 10)) * 10;
						} else {
							behaviour = Behaviour.GAMES;
							games = Math.Random(1, 5);
							complete = Math.Random(1, 2) * 5 * games;
						}
					break;
					case Type.SCORE:
						if(index < 7 || Math.Probably(50)) {
							behaviour = Behaviour.PROGRESSIVE;
							complete = (index < 7 ? Math.Random(1, 2) : Math.Random(2, 40)) * 1000;
						} else {
							behaviour = Behaviour.GAMES;
							games = Math.Random(1, 5);
							complete = Math.Random(2, 4) * 1000 * games;
						}
					break;
					case Type.JUMP:
						if(index < 7 || Math.Probably(50)) {
							behaviour = Behaviour.PROGRESSIVE;
							complete = index < 7 ? Math.Random(10, 20) : Math.Random(20, 200);
						} else {
							behaviour = Behaviour.GAMES;
							games = Math.Random(1, 5);
							complete = Math.Random(20, 50) * games;
						}
					break;
					case Type.BOOST:
						if(index < 7 || Math.Probably(50)) {
							behaviour = Behaviour.PROGRESSIVE;
							complete = index < 7 ? Math.Random(5, 20) : Math.Random(10, 100);
						} else {
							behaviour = Behaviour.GAMES;
							games = Math.Random(1, 5);
							complete = Math.Random(5, 10) * games;
						}
					break;
				}

				this.behaviour = behaviour;
				this.state = state;
				this.type = type;
				this.values.complete = complete;
				this.values.games = games;
				this.values.currency = currency;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Completion compares banked plus current progress with the target. With complete 30,
		/// start 20 and a value of 10, the sum reaches 30 and the mission completes.
		/// </summary>
		protected virtual void Update (int value) {
			if(state != State.NORMAL) {
				return;
			}

			values.current += value;

			if((values.start + values.current) >= values.complete) {
				ChangeState(State.COMPLETE);
			}
		}
	}
}
