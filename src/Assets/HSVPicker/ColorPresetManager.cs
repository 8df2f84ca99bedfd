/*
 * Keeps one shared list of preset colors per list id, created on first request and reused
 * afterwards, and notifies subscribers with the full list whenever colors are added or replaced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.HSVPicker
{
	public static class ColorPresetManager
    {
		public static ColorPresetList Get(string listId = "default") 
		{
			ColorPresetList preset;
			// An unknown id creates an empty list and caches it, so later calls with the same id
			// return that same instance.
			if (!_presets.TryGetValue(listId, out preset))
			{
				preset = new ColorPresetList(listId);
				_presets.Add(listId, preset);
			}
			return preset;
		}

		private static Dictionary<string, ColorPresetList> _presets = new Dictionary<string, ColorPresetList>();
	}

	public class ColorPresetList
    {
		public string ListId { get; private set; }

		public event UnityAction<List<Color>> OnColorsUpdated;

		public List<Color> Colors { get; private set; }

		public ColorPresetList(string listId, List<Color> colors = null) 
		{ 
			if(colors == null)
            {
				colors = new List<Color>();
            }

			Colors = colors;
			ListId = listId; 
		}

		public void AddColor(Color color)
		{
			Colors.Add(color);
			OnColorsUpdated?.Invoke(Colors);
		}

		public void UpdateList(IEnumerable<Color> colors)
		{
			Colors.Clear();
			Colors.AddRange(colors);
			OnColorsUpdated?.Invoke(Colors);
		}
	}

}
