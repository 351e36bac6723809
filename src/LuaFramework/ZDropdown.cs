/*
 * Dropdown that also accepts a plain string array, copying it into a list for the base AddOptions.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace LuaFramework
{
	public class ZDropdown:Dropdown
	{
		public ZDropdown ()
		{
		}

		public void AddOptions(string[] options)
		{
			List<string> list = new List<string> ();
			for(int i=0;i<options.Length;i++)
			{
				list.Add(options[i]);
			}
			AddOptions (list);
		}
	}
}
