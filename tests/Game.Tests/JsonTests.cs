using SimpleJSON;
using Xunit;

public class JsonTests
{
    // L3: parse, read, add, remove and write back JSON as the geo code does.
    [Fact]
    public void ParsesReadsEditsAndWritesBack()
    {
        JSONNode root = JSON.Parse("{\"status\":\"OK\",\"results\":[{\"types\":[\"street_address\"],\"geometry\":{\"location\":{\"lat\":48.5,\"lng\":-2.25}}}],\"ok\":true,\"s\":\"a\\\"b\\u0041\"}");
        Assert.Equal("OK", (string)root["status"]);
        Assert.Equal(-2.25, root["results"][0]["geometry"]["location"]["lng"].AsDouble);
        Assert.True(root["ok"].AsBool);
        Assert.Equal("a\"bA", root["s"].Value);
        Assert.True(root["missing"] == null);
        Assert.True(root["results"][0]["missing"]["deeper"] == null);

        var obj = (JSONClass)root;
        obj.Add("city", new JSONData("Town"));
        obj.Remove("ok");
        JSONNode again = JSON.Parse(obj.ToString());
        Assert.Equal("Town", again["city"].Value);
        Assert.True(again["ok"] == null);
        Assert.Equal(1, again["results"].Count);
        Assert.Equal(obj.ToString(), again.ToString());

        var stream = new System.IO.MemoryStream();
        obj.Serialize(new System.IO.BinaryWriter(stream));
        // the class tag, 4 entries, then the key "status" and its value's tag and "OK"
        Assert.Equal("02-04-00-00-00-06-73-74-61-74-75-73-03-02-4F-4B", System.BitConverter.ToString(stream.ToArray(), 0, 16));
    }
}
