using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Airport.Tests
{
	/// <summary>
	/// Each test starts as a new install of the game: an empty world with its own data folder, and
	/// the game's statics as a new process has them.
	/// </summary>
	public static class Fresh
	{
		public static string Install()
		{
			string folder = Path.Combine(Path.GetTempPath(), "airport-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Host.Reset(folder);
			ResetStatics();
			return folder;
		}

		/// <summary>
		/// The game quits and starts again on the same device: what it stored stays.
		/// </summary>
		public static void Restart()
		{
			Host.Reset();
			ResetStatics();
		}

		static void ResetStatics()
		{
			foreach (Type type in typeof(AirportManager).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters)
				{
					continue;
				}
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsLiteral && !field.IsInitOnly)
					{
						field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
					}
				}
				if (type.TypeInitializer != null)
				{
					// Reflection runs a type initializer only once; a call from IL runs it again.
					DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
					ILGenerator il = rerun.GetILGenerator();
					il.Emit(OpCodes.Call, type.TypeInitializer);
					il.Emit(OpCodes.Ret);
					rerun.Invoke(null, null);
				}
			}
		}
	}
}
