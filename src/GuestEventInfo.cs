/*
 * Describes a captured event for COM clients: GuestEventInfo holds the event name and its ordered
 * GuestEventParameters, each an immutable name/value pair. ClassInterfaceType.None means COM
 * callers reach these classes only through the interfaces they implement. Construction and adding
 * are internal.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace ExControls
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class GuestEventInfo : IGuestEventInfo
	{
		private string fName;
		private GuestEventParameters fEventParameters;

		internal GuestEventInfo(string name)
		{
			fName = name;
		}
		public string Name
		{
			get
			{
				return fName;
			}
		}

		public GuestEventParameters EventParameters
		{
			get
			{
				// Created on first access, so an event with no parameters still yields an empty
				// collection, never null.
				if (fEventParameters == null) fEventParameters = new GuestEventParameters();
				return fEventParameters;
			}
		}

		internal void Add(GuestEventParameter parameter)
		{
			EventParameters.Add(parameter);
		}

		public override string ToString()
		{
			// For name "Click" with parameters x=1 and y=2 this gives "Click(x = 1, y = 2)"; with
			// none, "Click()".
			return Name + "(" + string.Join(", ", Array.ConvertAll<GuestEventParameter, string>(EventParameters.Parameters.ToArray(),f => string.Format("{0} = {1}", f.Name, f.Value))) + ")";
		}
	}

	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class GuestEventParameters : IGuestEventParameters
	{
		internal List<GuestEventParameter> Parameters = new List<GuestEventParameter>();

		public int Count
		{
			get
			{
				return Parameters.Count;
			}
		}

		public void Add(GuestEventParameter parameter)
		{
			Parameters.Add(parameter);
		}
		public GuestEventParameter Item(int index)
		{
			// An out-of-range index returns null instead of throwing; with Count 2, Item(2) is
			// null.
			if (index >= 0 && index < Count)
			{
				return Parameters[index];
			}
			return null;
		}
	}

	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class GuestEventParameter : IGuestEventParameter
	{
		private string fName;
		private object fValue;

		internal GuestEventParameter(string name, object value)
		{
			fName = name;
			fValue = value;
		}

		public string Name
		{
			get
			{
				return fName;
			}
		}

		public object Value
		{
			get
			{
				return fValue;
			}
		}
	}
}
