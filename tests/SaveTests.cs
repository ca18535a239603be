/*
 * Saves ten objects on the save-test screen with one tap and loads them with another, then reads
 * the count and each object from the captured error log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests {

	[Fact]
	public void TestScreenSavesThenLoadsTenObjects() {
		using (var play = new Play("SaveTest")) {
			// An older, longer file is overwritten whole.
			File.WriteAllText(Path.Combine(play.Persistent, "testSave.xml"), new string('x', 4000));
			play.Do("tapat 60 728");
			Assert.True(File.Exists(Path.Combine(play.Persistent, "testSave.xml")));
			play.Do("tapat 200 728");
			Assert.Contains("Count: 10", play.Log);
			Assert.Equal(10, play.Log.Split('\n').Count(l => l.StartsWith("Object: ")));
		}
	}
}
