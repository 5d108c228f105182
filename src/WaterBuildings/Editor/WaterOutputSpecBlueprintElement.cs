/*
 * Draws a small blue ring in the editor preview at the water output cell when the "Water Output"
 * toggle is on; nothing is drawn if the blueprint has no BlockObjectSpec.
 */
using Timberborn.BlockSystem;
using Timberborn.BlueprintSystem.Editor;
using Timberborn.Coordinates;
using UnityEditor;
using UnityEngine;

namespace Timberborn.WaterBuildings.Editor
{
	[CustomBlueprintEditor(typeof(WaterOutputSpec))]
	internal class WaterOutputSpecBlueprintElement : ObjectBlueprintElement<WaterOutputSpec>
	{
		public override void DrawPreview()
		{
			if (BlueprintPreviewToggles.Get("Water Output"))
			{
				BlockObjectSpec spec = base.Value.GetSpec<BlockObjectSpec>();
				if (spec != null)
				{
					// Subtracting BaseZ lowers the grid cell by the block's base offset, and the
					// 0.5 offsets shift the ring half a cell along world x and z.
					Vector3 center = CoordinateSystem.GridToWorld(base.Value.WaterCoordinates - new Vector3Int(0, 0, spec.BaseZ)) + new Vector3(0.5f, 0f, 0.5f);
					Handles.color = Color.blue;
					Handles.DrawWireDisc(center, Vector3.up, 0.35f);
				}
			}
			base.DrawPreview();
		}
	}
}
