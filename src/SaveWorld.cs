/*
 * Offers Save and Load buttons that use XmlSerializer to write a container of ten sample records
 * to testSave.xml under Application.persistentDataPath and read it back. Start fills the
 * container. Load replaces the container with the file's contents and logs each record. If the
 * file is absent, Load logs an error and keeps the current container.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class SaveWorld : MonoBehaviour {
    private TestSaveObjectContainer saveContainer;
    
	void Start () {
        saveContainer = new TestSaveObjectContainer();
        saveContainer.CreateData();
	}
	
	void OnGUI () {
        if (GUI.Button(new Rect(10, 10, 100, 60), "Save")) {
            Save();
        }
        if (GUI.Button(new Rect(150, 10, 100, 60), "Load")) {
            Load();
        }
    }

    void Save () {
        Debug.Log("Save");
        string path = Application.persistentDataPath + "/testSave.xml";
        saveContainer.SaveData(path);
    }

    void Load () {
        Debug.Log("Load");
        string path = Application.persistentDataPath + "/testSave.xml";
        if (!File.Exists(path)) {
            Debug.LogError("Couldn't find save file: " + path);
            return;
        }
        saveContainer = TestSaveObjectContainer.Load(path);
        Describe();
    }
	
	public void Describe () {
        Debug.Log("Count: " + saveContainer.testObjects.Count);
		foreach (TestSaveObject obj in saveContainer.testObjects) {
            Debug.Log("Object: " + obj.name + " Value: " + obj.someValue);
        }
	}
}

public class TestSaveObject {
    /// <summary>
    /// Written as a Name attribute on each item element rather than as a child element.
    /// </summary>
    [XmlAttribute("Name")]
    public string name;
    public int someValue;
    
    /// <summary>
    /// XmlSerializer writes only public fields and properties, so this field stays out of the file.
    /// </summary>
    private GameObject gameObject;
}

[XmlRoot("TestObjectCollection")]
public class TestSaveObjectContainer {
    /// <summary>
    /// Produces one testObjects element that holds a TestSaveObject element for each entry.
    /// </summary>
    [XmlArray("testObjects")]
	[XmlArrayItem("TestSaveObject")]
    
    public List<TestSaveObject> testObjects = new List<TestSaveObject>();

    public void SaveData (string path) {
        var serializer = new XmlSerializer(typeof(TestSaveObjectContainer));
        // FileMode.Create replaces any existing file, so each save overwrites the one before.
        using(var stream = new FileStream(path, FileMode.Create)) {
            serializer.Serialize(stream, this);
        }
    }

    public static TestSaveObjectContainer Load (string path) {
        var serializer = new XmlSerializer(typeof(TestSaveObjectContainer));
        using(var stream = new FileStream(path, FileMode.Open)) {
            using(XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings())) {
                // The as cast yields null if the result is not a TestSaveObjectContainer. The
                // using blocks close the reader and the stream on exit.
                return serializer.Deserialize(reader) as TestSaveObjectContainer;
            }
        }
    }
	
	public void CreateData () {
        // Adds ten identical entries on each call, after any already in the list.
        for (int i = 0; i < 10; i++) {
            TestSaveObject obj = new TestSaveObject();
            obj.name = "jkgdsahfhfasjkl";
            obj.someValue = 12;
            testObjects.Add(obj);
        }
	}
}
