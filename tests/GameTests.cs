using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

// Each test starts the game as the player does, from a fresh engine and fresh saved data, and
// drives it by the player's own commands.
public class GameTests
{
	StringWriter screen;

	string Shown => screen.ToString();

	// What a restart of the app clears: every static field of the game and of the engine.
	void Restart()
	{
		foreach (Type type in new[] { typeof(GM).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly && !f.IsLiteral))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer != null)
			{
				// Reflection will not run a type initializer twice; a call from IL does.
				var again = new DynamicMethod("again", null, Type.EmptyTypes, type.Module, true);
				ILGenerator il = again.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				again.Invoke(null, null);
			}
		}
		Console.SetOut(screen = new StringWriter());
		Player.Start();
	}

	void Fresh()
	{
		string saved = Path.Combine(Application.dataPath, "persistentData");
		if (Directory.Exists(saved))
			Directory.Delete(saved, true);
		Restart();
	}

	static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Player.Run(command);
	}

	[Fact]
	public void LogoPlaysTheCatAndLoadsTheCatTable()
	{
		Fresh();
		Run("wait 2");
		Assert.Equal(164, ItemManager_Monster.INSTANCE.GetItemsCount());
		ItemInfo cat = ItemManager_Monster.INSTANCE.GetItem(160);
		Assert.Equal((160, 0, "고양이 160", "Cat 160", 1004, 3), (cat.ID, cat.AMOUNT, cat.TEXT, cat.ENG, cat.COUNT, cat.GRADE));
		Assert.Equal("[CiSound] plays cat\n", Shown);
		Run("wait 2");
		Assert.Contains("[FadeOutWhite(Clone)] shown", Shown);
		Run("wait 1.1");
		Assert.NotNull(GameObject.Find("TitleTrance"));
		Assert.Null(GameObject.Find("CiTrance"));
	}

	[Fact]
	public void ParserKeepsTheFirstOfAnIdAndStopsAtARowMissingAnAttribute()
	{
		Fresh();
		var parser = new GameObject().AddComponent<ItemParse_Monster>();
		const string xml = "<Item_Monster><cat id='1' amount='0' text='a' eng='A' count='0' grade='1'/>"
			+ "<cat id='1' amount='0' text='b' eng='B' count='0' grade='1'/><cat id='2' amount='0'/>"
			+ "<cat id='3' amount='0' text='c' eng='C' count='0' grade='1'/></Item_Monster>";
		var e = Assert.Throws<TargetInvocationException>(() => typeof(ItemParse_Monster).GetMethod("Interpret", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(parser, new object[] { xml }));
		Assert.IsType<NullReferenceException>(e.InnerException);
		Assert.Equal(1, ItemManager_Monster.INSTANCE.GetItemsCount());
		Assert.Equal("a", ItemManager_Monster.INSTANCE.GetItem(1).TEXT);
		Assert.Null(ItemManager_Monster.INSTANCE.GetItem(3));
	}
}
