using System;

public class TablesCollection {
    /// <summary>
    /// A table of the lobby's list: its seats (empty names are free seats), money type and buy-in.
    /// </summary>
    [Serializable]
    public class TableData {
        public string[] playersName = new string[0];
        public int maxPlayer;
        public string moneyType;
        public double minBuyIn;
    }
}
