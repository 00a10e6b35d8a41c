/*
 * Checks the SimpleJSON reader: parsing and typed reads, what missing keys return, assignment
 * through missing keys, a ToString round trip, and rejection of broken text.
 */
using SimpleJSON;
using Xunit;

public class SimpleJSONTests
{
    [Fact]
    public void ParsesAndReadsObjectsArraysAndValues()
    {
        // The quoted "5" and the bare 12 both read as ints, and the escaped quote in the array
        // survives parsing.
        JSONNode n = JSON.Parse("{\"a\":\"5\",\"list\":[{\"x\":\"1.5\"},\"t\\\"q\"], \"n\": 12 }");
        Assert.Equal(5, n["a"].AsInt);
        Assert.Equal(2, n["list"].Count);
        Assert.Equal(1.5f, n["list"][0]["x"].AsFloat);
        Assert.Equal("t\"q", n["list"][1].Value);
        Assert.Equal(12, n["n"].AsInt);
        string s = n["a"];
        Assert.Equal("5", s);
    }

    [Fact]
    public void MissingKeysReadEmptyAndAssignmentCreatesThem()
    {
        JSONNode n = JSON.Parse("{\"toys\":{}}");
        // A missing key reads as "" and 0 and adds nothing to the parent's Count; assigning
        // through the same chain creates every level, even under a top-level key that never
        // existed.
        Assert.Equal("", n["toys"]["Owl"]["counter"].Value);
        Assert.Equal(0, n["toys"]["Owl"]["counter"].AsInt);
        Assert.Equal(0, n["toys"].Count);
        n["toys"]["Owl"]["counter"] = "3";
        n["other"]["deep"]["x"] = "y";
        Assert.Equal(3, n["toys"]["Owl"]["counter"].AsInt);
        Assert.Equal("y", n["other"]["deep"]["x"].Value);
    }

    [Fact]
    public void ToStringIsReadBackByParse()
    {
        JSONNode n = JSON.Parse("{\"a\":[\"1\",\"2\"],\"b\":{\"c\":\"line\\nnext \\\\ end\"}}");
        n["a"][1] = "20";
        JSONNode back = JSON.Parse(n.ToString());
        Assert.Equal(n.ToString(), back.ToString());
        Assert.Equal(20, back["a"][1].AsInt);
        Assert.Equal("line\nnext \\ end", back["b"]["c"].Value);
    }

    [Fact]
    public void MalformedTextIsRejected()
    {
        // An unclosed object and a missing colon each throw FormatException.
        Assert.Throws<System.FormatException>(() => JSON.Parse("{\"a\":\"1\""));
        Assert.Throws<System.FormatException>(() => JSON.Parse("{\"a\" \"1\"}"));
    }
}
