using GameFramework.DataTable;

namespace GameSlash
{
    /// <summary>
    /// 关卡表。Phase groups five contiguous levels; Percent is the share to cut in whole percent;
    /// StarPoint holds the slice counts that still give 3 and 2 stars.
    /// </summary>
    public class DRLevels : IDataRow
    {
        public int Id { get; private set; }

        public int Phase { get; private set; }

        public int Percent { get; private set; }

        public int MaxSliceTimes { get; private set; }

        public int AddSliceTimes { get; private set; }

        public int MaxFailedTimes { get; private set; }

        public int ExtraReward { get; private set; }

        public int[] StarPoint { get; private set; }

        public string icon { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Phase = int.Parse(columns[index++]);
            Percent = int.Parse(columns[index++]);
            MaxSliceTimes = int.Parse(columns[index++]);
            AddSliceTimes = int.Parse(columns[index++]);
            MaxFailedTimes = int.Parse(columns[index++]);
            ExtraReward = int.Parse(columns[index++]);
            StarPoint = DataTableParse.ParseIntArray(columns[index++]);
            icon = columns[index++];
        }

        /// <summary>3 stars within StarPoint[0] slices, 2 within StarPoint[1], else 1.</summary>
        public int calcStarCount(int score)
        {
            if (score <= StarPoint[0])
            {
                return 3;
            }

            if (score <= StarPoint[1])
            {
                return 2;
            }

            return 1;
        }
    }
}
