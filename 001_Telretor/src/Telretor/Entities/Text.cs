/*
 * A Node that shows a string. SetValue replaces a few fixed English prefixes with Chinese text and
 * writes the result to the UI text and the text mesh, whichever GetComponents reports. SetText
 * stores a template in parameter and shows it. SetData fills the template's ^1, ^2 … placeholders
 * and shows that filled copy, leaving parameter unchanged.
 */
using System;
using UnityEngine;

namespace Telretor.Entities
{
	public class Text : Node
	{
		[Header ("Text parameters")]
		[TextArea]
		public string parameter;

		public Text ()
		{
		}

		public void SetValue (string value)
		{
			// The longer prefix is tested before CHALLENGE: in the other order, "CHALLENGE
			// COMPLETE" would become "任务 COMPLETE". Replace changes every occurrence, not only the
			// leading one.
			if (value.StartsWith ("CHALLENGE COMPLETE")) {
				value = value.Replace ("CHALLENGE COMPLETE", "任务完成");
			} else if (value.StartsWith ("CHALLENGE")) {
				value = value.Replace ("CHALLENGE", "任务");
			} else if (value.StartsWith ("DRAG TO CONTROL")) {
				value = value.Replace ("DRAG TO CONTROL", "滑动以控制方向");
			} else if (value.StartsWith ("SPIN")) {
				value = value.Replace ("SPIN", "转盘");
			}

			if (GetComponents ().text) {
				GetComponents ().text.text = value;
			}

			if (GetComponents ().textMesh) {
				GetComponents ().textMesh.text = value;
			}
		}

		public void SetText (string parameter)
		{
			this.parameter = parameter;
			this.SetValue (parameter);
		}

		public void SetData (params int[] parameters)
		{
			string value = parameter;

			// Example: with template "Level ^1 of ^2", SetData(3, 5) gives "Level 3 of 5". A
			// placeholder with no matching argument stays as written.
			for (int i = 1; i < parameters.Length + 1; i++) {
				value = value.Replace ("^" + i, parameters [i - 1].ToString ());
			}

			SetValue (value);
		}

		public void SetData (params string[] parameters)
		{
			string value = parameter;

			for (int i = 1; i < parameters.Length + 1; i++) {
				value = value.Replace ("^" + i, parameters [i - 1]);
			}

			SetValue (value);
		}
	}
}
