using UnityEngine;
using System.Collections.Generic;

namespace Utils
{
	public class Labeled : MonoBehaviour
	{

		#region attributes
		public List<string> Labels; //List of all labels, to enable the gameobject to be found by them
		/// <summary>
		/// Static, so it is shared by every instance. Each list holds an object at most once per
		/// label.
		/// </summary>
		private static Dictionary<string, List<GameObject>> objects = new Dictionary<string, List<GameObject>> (); //All labeled gameobjects by label
		#endregion

		#region methods
		void Awake()
		{
			// Labels are read here and again in OnDestroy; changing Labels in between leaves stale
			// or missing entries.
			foreach (string label in Labels)
			{

				if (!objects.ContainsKey (label))
				{
					objects.Add (label, new List<GameObject> ());
				}
				// Guards against the same label appearing twice in Labels.
				if (!objects [label].Contains (gameObject))
				{
					objects [label].Add (gameObject);
				}
			}
		}

		void OnDestroy()
		{
			foreach (string label in Labels)
			{
				if (objects.ContainsKey (label))
				{
					objects [label].Remove (gameObject);
					if (objects [label].Count == 0)
					{
						// Empty lists are dropped, so a label without live objects reads as absent
						// and lookups return null.
						objects.Remove (label);
					}
				}
			}
		}

		public static void DebugLog()
		{
			
			// Produces one "label: a, b" line per label, with no trailing separator or newline.
			string contentLog = string.Empty;
			int labelCount = 0;
			foreach (KeyValuePair<string, List<GameObject>> kvp in objects)
			{
				contentLog += kvp.Key + ": ";
				int objCount = 0;
				foreach (GameObject obj in kvp.Value)
				{
					contentLog += obj.name;
					if (objCount < kvp.Value.Count - 1)
					{
						contentLog += ", ";
					}
					objCount++;
				}
				if (labelCount < objects.Count - 1)
				{
					contentLog += "\n";
				}
				labelCount++;
			}
			Debug.Log (contentLog);
		}

		/// <summary>
		/// Searches for all GameObjects containing the given label and returns them in a List
		/// </summary>
		/// <param name="label">The label to search for in the GameObjects</param>
		/// <returns>A list containing all of the found GameObjects by label</returns>
		public static List<GameObject> FindGameObjectsContainingLabel(string label)
		{
			if (objects.ContainsKey (label))
			{
				// This is the registry's own list, not a copy; changing it changes the registry.
				return objects[label];
			}
			return null;
		}

		/// <summary>
		/// Searches for all GameObjects containing the given label and returns them in a List
		/// </summary>
		/// <param name="label">The label to search for in the GameObjects</param>
		/// <returns>A list containing all of the found GameObjects by label</returns>
		public static List<GameObject> FindGameObjectsContainingAnyLabels(string[] labels)
		{
			// Union of all labels, each object once; unknown labels are skipped, and an empty
			// input gives an empty list.
			List<GameObject> returnList = new List<GameObject> ();
			foreach (string label in labels)
			{
				List<GameObject> labeled = FindGameObjectsContainingLabel (label);
				if (labeled == null)
				{
					continue;
				}
				foreach (GameObject obj in labeled)
				{
					if (!returnList.Contains (obj))
					{
						returnList.Add (obj);
					}
				}
			}
			return returnList;
		}

		/// <summary>
		/// Searches for all GameObjects containing the given label and returns them in a List
		/// </summary>
		/// <param name="label">The label to search for in the GameObjects</param>
		/// <returns>A list containing all of the found GameObjects by label</returns>
		public static List<GameObject> FindGameObjectsContainingAnyLabels(List<string> labels)
		{
			// Same as the array overload.
			List<GameObject> returnList = new List<GameObject> ();
			foreach (string label in labels)
			{
				List<GameObject> labeled = FindGameObjectsContainingLabel (label);
				if (labeled == null)
				{
					continue;
				}
				foreach (GameObject obj in labeled)
				{
					if (!returnList.Contains (obj))
					{
						returnList.Add (obj);
					}
				}
			}
			return returnList;
		}

		/// <summary>
		/// Searches for all GameObjects containing the given labels and returns them in a List
		/// </summary>
		/// <param name="label">The label to search for in the GameObjects</param>
		/// <returns>A list containing all of the found GameObjects by label</returns>
		public static List<GameObject> FindGameObjectsContainingAllLabels(string[] labels)
		{
			List<GameObject> returnList = new List<GameObject> ();
			// Candidates are the union, and each is then checked against every label. An empty
			// input yields an empty list, not every object.
			List<GameObject> labeled = FindGameObjectsContainingAnyLabels (labels);
			foreach (GameObject obj in labeled)
			{
				bool has = true;
				foreach (string label in labels)
				{
					// Every registered object has a Labeled component, since only Labeled.Awake
					// registers objects.
					if (!obj.GetComponent<Labeled>().Labels.Contains(label))
					{
						has = false;
						break;
					}
				}

				if (!returnList.Contains (obj) && has)
				{
					returnList.Add (obj);
				}
			}
			return returnList;
		}

		/// <summary>
		/// Searches for all GameObjects containing the given labels and returns them in a List
		/// </summary>
		/// <param name="label">The label to search for in the GameObjects</param>
		/// <returns>A list containing all of the found GameObjects by label</returns>
		public static List<GameObject> FindGameObjectsContainingAllLabels(List<string> labels)
		{
			List<GameObject> returnList = new List<GameObject> ();
			List<GameObject> labeled = FindGameObjectsContainingAnyLabels (labels);
			foreach (GameObject obj in labeled)
			{
				bool has = true;
				foreach (string label in labels)
				{
					if (!obj.GetComponent<Labeled>().Labels.Contains(label))
					{
						has = false;
						break;
					}
				}

				if (!returnList.Contains (obj) && has)
				{
					returnList.Add (obj);
				}
			}
			return returnList;
		}

		public static bool ContainsLabel(Labeled labeled, string label)
		{
			return labeled.Labels.Contains (label);
		}

		/// <summary>
		/// Returns false for an empty label set.
		/// </summary>
		public static bool ContainsAnyLabels(Labeled labeled, string[] labels)
		{
			foreach (string label in labels)
			{
				if (labeled.Labels.Contains (label))
				{
					return true;
				}
			}
			return false;
		}

		public static bool ContainsAnyLabels(Labeled labeled, List<string> labels)
		{
			foreach (string label in labels)
			{
				if (labeled.Labels.Contains (label))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true for an empty label set.
		/// </summary>
		public static bool ContainsAllLabels(Labeled labeled, string[] labels)
		{
			foreach (string label in labels)
			{
				if (!labeled.Labels.Contains (label))
				{
					return false;
				}
			}
			return true;
		}

		public static bool ContainsAllLabels(Labeled labeled, List<string> labels)
		{
			foreach (string label in labels)
			{
				if (!labeled.Labels.Contains (label))
				{
					return false;
				}
			}
			return true;
		}


		public bool ContainsLabel(string label)
		{
			return Labels.Contains (label);
		}

		/// <summary>
		/// Returns false for an empty label set.
		/// </summary>
		public bool ContainsAnyLabels(string[] labels)
		{
			foreach (string label in labels)
			{
				if (Labels.Contains (label))
				{
					return true;
				}
			}
			return false;
		}

		public bool ContainsAnyLabels(List<string> labels)
		{
			foreach (string label in labels)
			{
				if (Labels.Contains (label))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true for an empty label set.
		/// </summary>
		public bool ContainsAllLabels(string[] labels)
		{
			foreach (string label in labels)
			{
				if (!Labels.Contains (label))
				{
					return false;
				}
			}
			return true;
		}

		public bool ContainsAllLabels(List<string> labels)
		{
			foreach (string label in labels)
			{
				if (!Labels.Contains (label))
				{
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
