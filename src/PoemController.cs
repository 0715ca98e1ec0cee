/// <summary>
/// Holds a list of poet names and a list of Poem records, and builds the poem list in code from a
/// fixed table. PoemDataBase replaces poems with 31 entries. Each entry gives line length, form, a
/// group number from 0 to 5, title, author, text and dynasty, most also with a named grade and some
/// with tH set. Start is empty, so poems keeps whatever value it already had until PoemDataBase
/// runs.
/// </summary>
public class PoemController : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Public, so Unity serializes it and it can be set in the Inspector; no method in this class
    /// reads or writes it.
    /// </summary>
    public System.Collections.Generic.List<string> poets;
    /// <summary>
    /// Set in the Inspector or by PoemDataBase; running that method discards any Inspector
    /// contents, because it assigns a new list rather than adding to the old one.
    /// </summary>
    public System.Collections.Generic.List<Poem> poems;
    private void Start() {
    }
    /// <summary>
    /// Fills poems. Selection never ends when a filter finds nothing, so each level 0 to 3 holds a
    /// 五言 and a 七言 jueju, grade 1 a 五言 jueju, and every challenge at least two poems.
    /// </summary>
    public void PoemDataBase() {
        // Entries are listed in nondecreasing order of the third argument: groups 0 to 5 hold 6,
        // 5, 6, 7, 4 and 3 poems, 31 in all. Grade does not follow that order; for example, 宿建德江
        // sits in group 3 with grade 6, while 赋得古原草送别 sits in group 4 with grade 2. Title alone is
        // not unique, since 杜甫's 绝句 appears in groups 1 and 3 with different text. 登高 and 关雎 pass
        // no grade, and 七步诗 passes true by position instead of by name.
        poems = new System.Collections.Generic.List<Poem> {
            new Poem(YanEnum.五, StyleEnum.绝句, 0, "静夜思", "李白", "床前明月光，疑是地上霜。举头望明月，低头思故乡。", DynastyEnum.唐, grade: 1, tH: true),
            new Poem(YanEnum.五, StyleEnum.绝句, 0, "春晓", "孟浩然", "春眠不觉晓，处处闻啼鸟。夜来风雨声，花落知多少。", DynastyEnum.唐, grade: 1, tH: true),
            new Poem(YanEnum.五, StyleEnum.绝句, 0, "悯农", "李绅", "锄禾日当午，汗滴禾下土。谁知盘中餐，粒粒皆辛苦。", DynastyEnum.唐, grade: 1),
            new Poem(YanEnum.五, StyleEnum.绝句, 0, "寻隐者不遇", "贾岛", "松下问童子，言师采药去。只在此山中，云深不知处。", DynastyEnum.唐, grade: 1, tH: true),
            new Poem(YanEnum.五, StyleEnum.绝句, 0, "池上", "白居易", "小娃撑小艇，偷采白莲回。不解藏踪迹，浮萍一道开。", DynastyEnum.唐, grade: 1),
            new Poem(YanEnum.七, StyleEnum.绝句, 0, "咏柳", "贺知章", "碧玉妆成一树高，万条垂下绿丝绦。不知细叶谁裁出，二月春风似剪刀。", DynastyEnum.唐, grade: 2),
            new Poem(YanEnum.五, StyleEnum.乐府, 1, "江南", "汉乐府", "江南可采莲，莲叶何田田，鱼戏莲叶间。鱼戏莲叶东，鱼戏莲叶西，鱼戏莲叶南，鱼戏莲叶北。", DynastyEnum.汉, grade: 1),
            new Poem(YanEnum.五, StyleEnum.古诗, 1, "七步诗", "曹植", "煮豆燃豆萁，豆在釜中泣。本是同根生，相煎何太急？", DynastyEnum.三国, true),
            new Poem(YanEnum.五, StyleEnum.绝句, 1, "登鹳雀楼", "王之涣", "白日依山尽，黄河入海流。欲穷千里目，更上一层楼。", DynastyEnum.唐, grade: 2, tH: true),
            new Poem(YanEnum.七, StyleEnum.绝句, 1, "望庐山瀑布", "李白", "日照香炉生紫烟，遥看瀑布挂前川。飞流直下三千尺，疑是银河落九天。", DynastyEnum.唐, grade: 2),
            new Poem(YanEnum.七, StyleEnum.绝句, 1, "绝句", "杜甫", "两个黄鹂鸣翠柳，一行白鹭上青天。窗含西岭千秋雪，门泊东吴万里船。", DynastyEnum.唐, grade: 2),
            new Poem(YanEnum.五, StyleEnum.绝句, 2, "江雪", "柳宗元", "千山鸟飞绝，万径人踪灭。孤舟蓑笠翁，独钓寒江雪。", DynastyEnum.唐, grade: 2, tH: true),
            new Poem(YanEnum.五, StyleEnum.绝句, 2, "梅花", "王安石", "墙角数枝梅，凌寒独自开。遥知不是雪，为有暗香来。", DynastyEnum.宋, grade: 2),
            new Poem(YanEnum.其他, StyleEnum.乐府, 2, "敕勒歌", "北朝民歌", "敕勒川，阴山下。天似穹庐，笼盖四野。天苍苍，野茫茫，风吹草低见牛羊。", DynastyEnum.南北朝, grade: 2),
            new Poem(YanEnum.七, StyleEnum.绝句, 2, "早发白帝城", "李白", "朝辞白帝彩云间，千里江陵一日还。两岸猿声啼不住，轻舟已过万重山。", DynastyEnum.唐, grade: 3, tH: true),
            new Poem(YanEnum.七, StyleEnum.绝句, 2, "山行", "杜牧", "远上寒山石径斜，白云生处有人家。停车坐爱枫林晚，霜叶红于二月花。", DynastyEnum.唐, grade: 3),
            new Poem(YanEnum.七, StyleEnum.绝句, 2, "赠刘景文", "苏轼", "荷尽已无擎雨盖，菊残犹有傲霜枝。一年好景君须记，最是橙黄橘绿时。", DynastyEnum.宋, grade: 3),
            new Poem(YanEnum.五, StyleEnum.绝句, 3, "绝句", "杜甫", "迟日江山丽，春风花草香。泥融飞燕子，沙暖睡鸳鸯。", DynastyEnum.唐, grade: 3),
            new Poem(YanEnum.五, StyleEnum.绝句, 3, "宿建德江", "孟浩然", "移舟泊烟渚，日暮客愁新。野旷天低树，江清月近人。", DynastyEnum.唐, grade: 6, tH: true),
            new Poem(YanEnum.七, StyleEnum.绝句, 3, "暮江吟", "白居易", "一道残阳铺水中，半江瑟瑟半江红。可怜九月初三夜，露似真珠月似弓。", DynastyEnum.唐, grade: 4),
            new Poem(YanEnum.七, StyleEnum.绝句, 3, "出塞", "王昌龄", "秦时明月汉时关，万里长征人未还。但使龙城飞将在，不教胡马度阴山。", DynastyEnum.唐, grade: 4, tH: true),
            new Poem(YanEnum.七, StyleEnum.绝句, 3, "题西林壁", "苏轼", "横看成岭侧成峰，远近高低各不同。不识庐山真面目，只缘身在此山中。", DynastyEnum.宋, grade: 4),
            new Poem(YanEnum.七, StyleEnum.绝句, 3, "枫桥夜泊", "张继", "月落乌啼霜满天，江枫渔火对愁眠。姑苏城外寒山寺，夜半钟声到客船。", DynastyEnum.唐, grade: 5, tH: true),
            new Poem(YanEnum.七, StyleEnum.绝句, 3, "石灰吟", "于谦", "千锤万凿出深山，烈火焚烧若等闲。粉身碎骨浑不怕，要留清白在人间。", DynastyEnum.明, grade: 6),
            new Poem(YanEnum.五, StyleEnum.律诗, 4, "山居秋暝", "王维", "空山新雨后，天气晚来秋。明月松间照，清泉石上流。竹喧归浣女，莲动下渔舟。随意春芳歇，王孙自可留。", DynastyEnum.唐, grade: 5, tH: true),
            new Poem(YanEnum.五, StyleEnum.律诗, 4, "赋得古原草送别", "白居易", "离离原上草，一岁一枯荣。野火烧不尽，春风吹又生。远芳侵古道，晴翠接荒城。又送王孙去，萋萋满别情。", DynastyEnum.唐, grade: 2, tH: true),
            new Poem(YanEnum.五, StyleEnum.古诗, 4, "迢迢牵牛星", "古诗十九首", "迢迢牵牛星，皎皎河汉女。纤纤擢素手，札札弄机杼。终日不成章，泣涕零如雨。河汉清且浅，相去复几许。盈盈一水间，脉脉不得语。", DynastyEnum.汉, grade: 6),
            new Poem(YanEnum.四, StyleEnum.古诗, 4, "采薇", "诗经", "昔我往矣，杨柳依依。今我来思，雨雪霏霏。行道迟迟，载渴载饥。我心伤悲，莫知我哀！", DynastyEnum.先秦, grade: 6),
            new Poem(YanEnum.七, StyleEnum.律诗, 5, "闻官军收河南河北", "杜甫", "剑外忽传收蓟北，初闻涕泪满衣裳。却看妻子愁何在，漫卷诗书喜欲狂。白日放歌须纵酒，青春作伴好还乡。即从巴峡穿巫峡，便下襄阳向洛阳。", DynastyEnum.唐, grade: 5, tH: true),
            new Poem(YanEnum.七, StyleEnum.律诗, 5, "登高", "杜甫", "风急天高猿啸哀，渚清沙白鸟飞回。无边落木萧萧下，不尽长江滚滚来。万里悲秋常作客，百年多病独登台。艰难苦恨繁霜鬓，潦倒新停浊酒杯。", DynastyEnum.唐, tH: true),
            new Poem(YanEnum.四, StyleEnum.古诗, 5, "关雎", "诗经", "关关雎鸠，在河之洲。窈窕淑女，君子好逑。参差荇菜，左右流之。窈窕淑女，寤寐求之。求之不得，寤寐思服。悠哉悠哉，辗转反侧。参差荇菜，左右采之。窈窕淑女，琴瑟友之。参差荇菜，左右芼之。窈窕淑女，钟鼓乐之。", DynastyEnum.先秦),
        };
    }
}
