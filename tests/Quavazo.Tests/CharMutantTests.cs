/*
 * Tests pinyin-based character swapping. The mutator is loaded from a temporary file of "weight
 * char pinyin" lines, and a PinYinMap is filled in code.
 */
using System.IO;
using System.Linq;
using System.Text;
using Quavazo.CharMutant;
using Xunit;

public class CharMutantTests
{
    static PinYinCharMutator FromFile(params string[] lines)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, string.Join("\n", lines), Encoding.Default);
        PinYinCharMutator.InitDefaultMutatorFromFile(file);
        // The file is deleted right after loading, so the default mutator keeps what it read.
        File.Delete(file);
        return PinYinCharMutator.Default;
    }

    [Fact]
    public void MutateTakesACharOfTheSamePinyinThenANearToneThenSpellsItOut()
    {
        PinYinCharMutator mutator = FromFile("4 码 ma3", "3  马 ma3", "1 妈 ma1", "2 麻 ma2", "5 你 ni3");
        Assert.Equal("码", mutator.Mutate("马"));
        // 妈 is the only ma1 character, so a ma2 character stands in for it.
        Assert.Equal("麻", mutator.Mutate("妈"));
        // 你 is the only ni3 character and is spelled as its pinyin without the tone digit;
        // characters not in the file, like 好, stay as they are.
        Assert.Equal("ni好", mutator.Mutate("你好"));
        Assert.Equal("abc", mutator.Mutate("abc"));
    }

    [Fact]
    public void PinYinMapListsTheCharsOfAPinyinByWeight()
    {
        PinYinMap map = new PinYinMap();
        Assert.True(map.AddMap('码', "ma3", 4));
        Assert.True(map.AddMap('马', "ma3", 3));
        Assert.True(map.AddMap('蚂', "ma3", 9));
        // A character maps to one pinyin only; a second AddMap for 马 is refused.
        Assert.False(map.AddMap('马', "ma2", 1));
        // Characters of one pinyin are listed by ascending weight: 3, 4, 9.
        Assert.Equal("马码蚂", new string(map["ma3"].Select(cw => cw.Ch).ToArray()));
        Assert.Empty(map["ma4"]);
        // The char indexer gives null for an unknown character, while the pinyin indexer gives an
        // empty list.
        Assert.Null(map['x']);
        Assert.Equal(3, map.GetWeigh('马'));
    }
}
