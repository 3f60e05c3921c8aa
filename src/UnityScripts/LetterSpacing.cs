/*
 * Spreads the characters of a sibling Text by spacing, measured in hundredths of the font size per
 * character step. ModifyVertices assumes four vertices per character in text order. On each line
 * it moves character i right by i steps, then shifts the whole line left by a share of its added
 * width chosen by alignment, so centred and right-aligned text stays anchored. Setting spacing
 * marks the vertices dirty so that ModifyVertices runs again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseVertexEffect
	{
		[SerializeField]
		private float m_spacing;

		protected LetterSpacing() { }

		public float spacing { 
			get { return m_spacing; }
			set {
				if (m_spacing == value)
					return;
				m_spacing = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		public override void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
			{
				return;
			}

			Text characterArray = GetComponent<Text>();

			if (characterArray == null)
			{
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}

			string[] lineChartes = characterArray.text.Split('\n');

			var spacingAmount = 0.0f;

			// For example, spacing 10 and fontSize 20 give 2 units per character step.
			var edgeOffset = spacing * characterArray.fontSize / 100;

			var alignmentFactor = 0.0f;

			int currentVertextCount = 0;

			// The factor sets how much of the added width the line is pulled back: 0 for left, 0.5
			// for centre and 1 for right alignment.
			switch (characterArray.alignment)
			{
			case TextAnchor.LowerLeft:
				{
					goto case TextAnchor.UpperLeft;
				}
			case TextAnchor.MiddleLeft:
				{
					goto case TextAnchor.UpperLeft;
				}
			case TextAnchor.UpperLeft:
				{
					alignmentFactor = 0f;
					break;
				}
			case TextAnchor.LowerCenter:
				{
					goto case TextAnchor.UpperCenter;
				}
			case TextAnchor.MiddleCenter:
				{
					goto case TextAnchor.UpperCenter;
				}
			case TextAnchor.UpperCenter:
				{
					alignmentFactor = 0.5f;
					break;
				}
			case TextAnchor.LowerRight:
				{
					goto case TextAnchor.UpperRight;
				}
			case TextAnchor.MiddleRight:
				{
					goto case TextAnchor.UpperRight;
				}
			case TextAnchor.UpperRight:
				{
					alignmentFactor = 1.0f;
					break;
				}
			}

			for (int line = 0; line < lineChartes.Length; line++)
			{
				string s_current = lineChartes[line];

				// For example, a 5-character centred line with a step of 2 gives (5-1)*2*0.5 = 4,
				// so the characters move by -4, -2, 0, 2 and 4 and the line stays centred.
				spacingAmount = (s_current.Length - 1) * edgeOffset * alignmentFactor;

				for (int i = 0; i < s_current.Length; ++i)
				{
					int startIndex = currentVertextCount * 4;
					int endIndex = currentVertextCount * 4 + 1;
					int topIndex = currentVertextCount * 4 + 2;
					int bottomIndex = currentVertextCount * 4 + 3;

					// Stops once the vertex list has no full quad left for this character, for
					// instance when fewer quads were generated than characters.
					if (bottomIndex > verts.Count - 1) {
						return;
					}

					UIVertex startVertext = verts[startIndex];
					UIVertex endVertext = verts[endIndex];
					UIVertex topVertext = verts[topIndex];
					UIVertex bottomVertext = verts[bottomIndex];

					Vector3 symbol = Vector3.right * (edgeOffset * i - spacingAmount);

					startVertext.position += symbol;
					endVertext.position += symbol;

					topVertext.position += symbol;
					bottomVertext.position += symbol;


					verts[startIndex] = startVertext;
					verts[endIndex] = endVertext;
					verts[topIndex] = topVertext;
					verts[bottomIndex] = bottomVertext;


					currentVertextCount++;



				}
				// Skips one more quad per line, the slot of the newline character that Split
				// removed from the line strings.
				currentVertextCount++;

			}
		}
	}
}
