/*
 * Lays out an endless run of platform rows in 3D, moving each new row lower (y) and further along
 * (z) from the shared position. Reset puts the position back at its start, rerolls the counters
 * and places nine rows of side decorations ahead. Create must then be called once per row. It
 * picks how many plate segments the row gets from the row count in index, and sometimes swaps
 * plates for a run of trampolines. It also adds coins, springboards, boosts, left-right motion and
 * large drops, with odds that rise as index grows.
 */
using DG.Tweening;
using Telretor.Application.Entities;
using System;
using UnityEngine;

namespace Telretor.Application.Generators
{
	public class Plate : Components
	{
		/// <summary>
		/// Read by both Reset and Create, but only Create checks active. Each side gets between
		/// minCount and maxCount pieces, and piece k sits at x = ±(space1 + k * space2).
		/// </summary>
		[Serializable]
		public struct DecorationSettings
		{
			public bool active;

			public int minCount;

			public int maxCount;

			public int space1;

			public int space2;
		}

		/// <summary>
		/// size scales each plate, and size.y * 10 and size.z * 12 give the y and z step per
		/// segment. space.x is the half-width that x positions are clamped to, and space.y and
		/// space.z are the extra step added after each row.
		/// </summary>
		[Serializable]
		public struct PlateSettings
		{
			public bool active;

			public int minSize;

			public int maxSize;

			public Vector3 size;

			public Vector3 space;
		}

		[Serializable]
		public struct Settings
		{
			public PlateSettings plate;

			public DecorationSettings decoration;
		}

		[Header("Component settings")]
		public Settings settings;

		/// <summary>
		/// Counts rows since Reset. It rises only when State() lets Create run, and it sets segment
		/// counts, motion (above 20), drops (above 10) and plate speed.
		/// </summary>
		protected int index;

		/// <summary>
		/// Cooldown before a drop. Each Create past index 10 decrements it, and a drop sets it back
		/// to 10.
		/// </summary>
		protected int drop;

		protected int decorationsIndex;

		/// <summary>
		/// Rows left before the next trampoline run starts. It only counts down while no run is
		/// active.
		/// </summary>
		protected int trampolinesCounter;

		/// <summary>
		/// Positive while a trampoline run is on. It counts down once per segment and then stays at
		/// -1 or below, which is the sign that plates are being built again.
		/// </summary>
		protected int trampolinesCount;

		/// <summary>
		/// Flips after every segment, so decorations are added to every other segment.
		/// </summary>
		protected bool decorations;

		public override void Reset()
		{
			base.Reset();
			index = 0;
			trampolinesCount = 0;
			// The first trampoline run starts only after this many plate rows.
			trampolinesCounter = Math.Random(20, 60);
			position.x = 0f;
			position.y = -40f;
			position.z = 10f;
			// All side decorations until the next Reset use this one prefab set, and the switches
			// handle the values 1 to 4.
			decorationsIndex = Math.Random(1, 4);
			// Fills nine rows ahead at fixed y -50. For example, i = 1 gives z -6 and i = 9 gives
			// z -230, each row with pieces on both sides (j = 0 is the left side, j = 1 the
			// right).
			for (int i = 1; i < 10; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					for (int k = 0; k < Math.Random(settings.decoration.minCount, settings.decoration.maxCount); k++)
					{
						Node node = null;
						switch (decorationsIndex)
						{
						case 1:
							node = controller.elements.decoration1.Create();
							break;
						case 2:
							node = controller.elements.decoration2.Create();
							break;
						case 3:
							node = controller.elements.decoration3.Create();
							break;
						case 4:
							node = controller.elements.decoration4.Create();
							break;
						}
						node.SetPosition((settings.decoration.space1 + k * settings.decoration.space2) * ((j == 0) ? -1 : 1), -50.0, 22 - 28 * i);
					}
				}
			}
		}

		/// <summary>
		/// Builds one row; segments is plate segments per row (1 to 4) and rows is how many rows this
		/// call builds.
		/// </summary>
		public override void Create()
		{
			base.Create();
			int segments = 1;
			int rows = 1;
			// If State() fails, nothing is built and index does not advance.
			if (!State())
			{
				return;
			}
			index++;
			// Rows 1 to 9 use 1 or 2 segments, and only two-segment rows may repeat. From row 10
			// on there are 3 or 4 segments and a single row.
			if (index < 10)
			{
				segments = Math.Random(1, 2);
				switch (segments)
				{
				case 1:
					rows = 1;
					break;
				case 2:
					rows = Math.Random(1, 3);
					break;
				}
			}
			else
			{
				segments = Math.Random(3, 4);
				rows = 1;
			}
			// The first row is always one three-segment row, which later also always gets a
			// springboard and a boost.
			if (index == 1)
			{
				rows = 1;
				segments = 3;
			}
			bool moving = index > 20;
			int moveSide = Math.Random(0, 1);
			float moveTime = Math.Random(1.0, 2.0);
			int moveDistance = Math.Random(5, 10);
			float shiftFactor = Math.Random(0.5, 1.0);
			bool dropping = false;
			bool coinsPlaced = false;
			// Only used when the row has four segments.
			bool coinRow = Math.Probably(20.0);
			if (index > 10)
			{
				// The decrement runs before the odds are checked. After a drop sets drop to 10,
				// eleven more eligible calls pass (10 down to 0) before the 10% roll can happen
				// again.
				if (drop-- < 0 && Math.Probably(10.0))
				{
					dropping = true;
				}
			}
			// While a run is on, each row has one segment, so each row gets exactly one
			// trampoline.
			if (trampolinesCount > 0)
			{
				segments = 1;
			}
			for (int i = 0; i < rows; i++)
			{
				// Moving rows are 3 to 5 wide instead of 6. The width feeds the plate x scale
				// (width / 6), the springboard size and the sideways shift.
				Vector3 plateSize = new Vector3(moving ? Math.Random(3, 5) : 6, settings.plate.size.y * 10f, settings.plate.size.z * 12f);
				for (int j = 0; j < segments; j++)
				{
					if (settings.plate.active)
					{
						// This is a post-decrement, so when the count reaches 0 the check fails
						// and the count becomes -1. That segment is then built as a plate, which
						// ends the run.
						if (trampolinesCount-- > 0)
						{
							position.x += Math.Random(-6.0, 6.0);
							// Each trampoline jitters up to 6 sideways and is kept inside
							// ±space.x.
							position.x = Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x);
							Trampoline trampoline = (Trampoline)controller.elements.trampoline.Create();
							float trampolineScale = Math.Random(1.0, 1.5);
							trampoline.SetPosition(position.x, position.y, position.z);
							trampoline.SetScale(trampolineScale, 1.0, trampolineScale);
							// Motion is a looped ping-pong: out by moveDistance to one side,
							// clamped to the band, then back to the start. Every moving piece in
							// the call uses the same side and the same time.
							if (moving)
							{
								switch (moveSide)
								{
								case 0:
									trampoline.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
									trampoline.Sequence(trampoline.Move(moveTime, Math.Range(position.x - moveDistance, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), trampoline.Move(moveTime, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), trampoline.Loops());
									break;
								case 1:
									trampoline.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
									trampoline.Sequence(trampoline.Move(moveTime, Math.Range(position.x + moveDistance, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), trampoline.Move(moveTime, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), trampoline.Loops());
									break;
								}
							}
							// Trampolines step 20 down and further ahead for larger ones, instead
							// of using the plate spacing; the last one of a run steps too.
							if (trampolinesCount >= 0)
							{
								position.y -= 20f;
								position.z += 6f * trampolineScale;
							}
						}
						else
						{
							Telretor.Application.Entities.Plate plate = (Telretor.Application.Entities.Plate)controller.elements.plate.Create();
							plate.SetScale(plateSize.x / 6.0, settings.plate.size.y, settings.plate.size.z);
							plate.SetPosition(position.x, position.y, position.z);
							plate.SetSize(segments);
							plate.SetIndex(index);
							if (moving)
							{
								switch (moveSide)
								{
								case 0:
									plate.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
									plate.Sequence(plate.Move(moveTime, Math.Range(position.x - moveDistance, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Move(moveTime, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Loops());
									break;
								case 1:
									plate.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
									plate.Sequence(plate.Move(moveTime, Math.Range(position.x + moveDistance, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Move(moveTime, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Loops());
									break;
								}
							}
							// Only the first segment gets colliders and a speed. The others are
							// just visual extensions of it.
							if (j == 0)
							{
								plate.EnableColliders();
								switch (segments)
								{
								case 1:
									// The speed stops growing at index 100. For example, a
									// 3-segment row at index 50 gets 55 + 50 * 0.2 = 65, and a
									// 1-segment row at index 150 gets 35 + 100 * 0.3 = 65.
									plate.SetSpeed(35.0 + Math.Min(index, 100) * 0.3);
									break;
								case 2:
									plate.SetSpeed(45.0 + Math.Min(index, 100) * 0.3);
									break;
								case 3:
									plate.SetSpeed(55.0 + Math.Min(index, 100) * 0.2);
									break;
								case 4:
									plate.SetSpeed(60.0 + Math.Min(index, 100) * 0.2);
									break;
								}
							}
							else
							{
								plate.DisableColliders();
							}
							plate.UpdateDecoration();
							// Coins go every 4 units along local z, inset at the first segment and
							// cut short at the last. First segment: k = 0, 4, 8 gives z = 4, 8,
							// 12. Middle segments give z = 0, 4, 8, 12. The last segment gives z =
							// 0, 4.
							if (segments == 4 && coinRow)
							{
								coinsPlaced = true;
								int startInset = ((j == 0) ? 2 : 0);
								int endCut = ((j == segments - 1) ? 8 : 0);
								float coinX = Math.Random(-0.2, 0.2);
								for (int k = 0; k < 16 - startInset * 2 - endCut; k += 4)
								{
									Node coin = controller.elements.coin.Create();
									coin.SetParent(plate, false);
									coin.SetPosition(coinX, 0.5, k + startInset * 2);
									// Dividing by the plate's scale means each axis times the
									// plate's own scale comes to 2. With width 6 the x scale is
									// exactly 2.
									coin.SetScale(2.0 / (plateSize.x / 6.0), 2.0 / settings.plate.size.y, 2.0 / settings.plate.size.z);
								}
							}
							// A row with a drop or with coins gets no springboard, no boost, no
							// shift and no single coin.
							if (!dropping && !coinsPlaced)
							{
								if (j == segments - 1)
								{
									// Springboard and boost go only on the last segment, and only
									// the last segment moves the row sideways.
									if (index == 1 || Math.Probably(40.0))
									{
										plate.springboard.Create(true);
										plate.springboard.element.SetScaleX(1.0 / plateSize.x * 2.0);
										plate.springboard.element.SetSize(plateSize.x / 2f, 1.0);
										if (moving && Math.Probably(50.0))
										{
											plate.springboard.SetPosition(0.0, 0.0, 0.0);
										}
										else
										{
											plate.springboard.SetPosition(0.0, 0.0, 15.62);
											if (segments > 1 && (index == 1 || Math.Probably(50.0)))
											{
												plate.boost.Create(true);
											}
										}
									}
									else if (Math.Probably(50.0))
									{
										plate.boost.Create(true);
									}
									// Example with space.x 10, width 6 and shiftFactor 0.5, so the
									// shift is 3. At x -8, which is below -10 + 3 = -7, x moves
									// right to -5. At x 2 it becomes -1 or 5 at random.
									int shiftSide = (Math.Probably(50.0) ? -1 : 1);
									// Shifts x by one plate width times shiftFactor (0.5 to 1.0); near
									// either edge it always steers back toward the centre,
									// otherwise it goes a random way and is clamped.
									position.x = ((position.x < -settings.plate.space.x + plateSize.x * shiftFactor) ? (position.x + plateSize.x * shiftFactor) : ((position.x > settings.plate.space.x - plateSize.x * shiftFactor) ? (position.x - plateSize.x * shiftFactor) : Math.Range(position.x + plateSize.x * shiftFactor * shiftSide, -settings.plate.space.x, settings.plate.space.x)));
								}
								else if (index > 1 && j > 1 && Math.Probably(50.0))
								{
									Node coin = controller.elements.coin.Create();
									coin.SetParent(plate, false);
									// A random x within ±(size.x / 2 - 1.5), divided by size.x to
									// give the coin's local x on the plate. This only happens for
									// the third segment of a four-segment row.
									coin.SetPosition(Math.Random(-settings.plate.size.x / 2.0 + 1.5, settings.plate.size.x / 2.0 - 1.5) / settings.plate.size.x, 0.5, 6.0);
									coin.SetScale(2.0 / (plateSize.x / 6.0), 2.0 / settings.plate.size.y, 2.0 / settings.plate.size.z);
								}
							}
						}
					}
					if (settings.decoration.active)
					{
						if (decorations)
						{
							for (int l = 0; l < 2; l++)
							{
								for (int m = 0; m < Math.Random(settings.decoration.minCount, settings.decoration.maxCount); m++)
								{
									Node decoration = null;
									switch (decorationsIndex)
									{
									case 1:
										decoration = controller.elements.decoration1.Create();
										break;
									case 2:
										decoration = controller.elements.decoration2.Create();
										break;
									case 3:
										decoration = controller.elements.decoration3.Create();
										break;
									case 4:
										decoration = controller.elements.decoration4.Create();
										break;
									}
									// Decorations use the current y and z, so they line up with
									// the segment just placed, before it steps.
									decoration.SetPosition((settings.decoration.space1 + m * settings.decoration.space2) * ((l == 0) ? -1 : 1), position.y, position.z);
								}
							}
						}
						decorations = !decorations;
					}
					// During a trampoline run, the trampoline branch has already stepped the
					// position, so the plate step is skipped.
					if (trampolinesCount <= -1)
					{
						position.y -= plateSize.y;
						position.z += plateSize.z;
					}
				}
				if (trampolinesCount <= -1)
				{
					position.y -= settings.plate.space.y;
					position.z += settings.plate.space.z;
					// Starts a new run of 10 to 30 trampolines once enough plate rows have passed,
					// then resets the wait.
					if (trampolinesCounter-- < 0)
					{
						trampolinesCounter = Math.Random(30, 50);
						trampolinesCount = Math.Random(10, 30);
					}
				}
				if (dropping)
				{
					// The drop happens after each row of the call, leaving a vertical gap of 100
					// to 300 before the next row.
					position.y -= Math.Random(100.0, 300.0);
					drop = 10;
				}
			}
		}
	}
}
