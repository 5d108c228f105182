/*
 * Draws a blue wireframe column in the editor preview when the "Water Input" toggle is on, showing
 * how far below its cell the water input reaches.
 */
using Timberborn.BlueprintSystem.Editor;
using Timberborn.Coordinates;
using UnityEditor;
using UnityEngine;

namespace Timberborn.WaterBuildings.Editor
{
	[CustomBlueprintEditor(typeof(WaterInputSpec))]
	internal class WaterInputSpecBlueprintElement : ObjectBlueprintElement<WaterInputSpec>
	{
		public override void DrawPreview()
		{
			if (BlueprintPreviewToggles.Get("Water Input"))
			{
				Vector3 position = CoordinateSystem.GridToWorldCentered(base.Value.WaterInputCoordinates) + Vector3.up;
				Vector3 bottom = position - new Vector3(0f, base.Value.MaxDepth, 0f);
				// The two points differ only in y, so the height equals MaxDepth: with MaxDepth 3,
				// the box is 3 tall and centered 1.5 below position.
				Vector3 size = new Vector3(0.25f, Vector3.Distance(position, bottom), 0.25f);
				Handles.color = Color.blue;
				Handles.DrawWireCube((position + bottom) / 2f, size);
			}
			base.DrawPreview();
		}
	}
}
