/*
 * Parses one nested message with syvelin.JSON and checks typed reads, the values given for missing
 * keys and indices, and an exact round trip back to the text. Also checks that both parsers throw
 * on broken input, and which .NET types fastJSON returns.
 */
using System;
using System.Collections.Generic;
using syvelin;
using Xunit;

// The project's JSON tree (syvelin.JSON) and the fastJSON stand-in.
public class JsonTests
{
	const string Text = "{\"fid\":7,\"msg\":{\"cmd\":\"timer_get\",\"args\":{\"events\":[{\"h\":\"6\",\"on\":true},{\"h\":22.5,\"on\":false}]}}}";

	[Fact]
	public void ReadsNestedObjectsAndArraysAndWritesThemBack()
	{
		JSONNode root = JSON.Parse(Text);
		Assert.Equal(7, root["fid"].AsInt);
		Assert.Equal("timer_get", (string)root["msg"]["cmd"]);
		JSONArray events = root["msg"]["args"]["events"].AsArray;
		Assert.Equal(2, events.Count);
		Assert.Equal(6, events[0]["h"].AsInt);
		Assert.Equal(22.5f, events[1]["h"].AsFloat);
		Assert.True(events[0]["on"].AsBool);
		Assert.False(events[1]["on"].AsBool);
		// Missing lookups compare equal to null, yet the As readers still give 0, 0, false and "",
		// while the string cast gives null.
		Assert.True(root["missing"] == null && events[2] == null && root["fid"]["x"] == null);
		Assert.Equal((0, 0f, false, ""), (root["missing"].AsInt, events[2]["h"].AsFloat, root["missing"].AsBool, root["missing"].Value));
		Assert.Null((string)root["missing"]);
		Assert.Equal(Text, root.ToString());
	}

	[Fact]
	public void MalformedTextThrows()
	{
		Assert.ThrowsAny<Exception>(() => JSON.Parse("{\"a\":[1,2}"));
		Assert.ThrowsAny<Exception>(() => fastJSON.JSON.Parse("{\"a\":"));
	}

	[Fact]
	public void FastJsonGivesDictionariesListsAndValues()
	{
		var root = (Dictionary<string, object>)fastJSON.JSON.Parse("{\"a\":[1,2.5,\"x\",true,null],\"b\":{}}");
		// fastJSON returns whole numbers as long and decimals as double.
		Assert.Equal(new List<object> { 1L, 2.5, "x", true, null }, (List<object>)root["a"]);
		Assert.Empty((Dictionary<string, object>)root["b"]);
	}
}
