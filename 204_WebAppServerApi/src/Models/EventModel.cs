namespace WebAppServerApi.Models
{
    /// <summary>
    /// Request body for configuring an event. Every field keeps its type default until set: strings
    /// stay null, ints 0 and bools false, so an omitted member cannot be told apart from one sent
    /// as that default.
    /// </summary>
    public class EventModel
    {
        private string docName;
        private string alias;
        /// <summary>
        /// Type and ActionType are plain ints with no range check here; any integer, negative
        /// included, is accepted and passed on as sent.
        /// </summary>
        private int type;
        private int actionType;
        private string actionValue;
        private string parameter;
        /// <summary>
        /// The two flags and DaysToKeepEvents are independent fields; nothing here stops
        /// NeverDeleteEventsHistory being true while DaysToKeepEvents is also set.
        /// </summary>
        private bool saveEventsToDisk;
        private bool neverDeleteEventsHistory;
        /// <summary>
        /// Defaults to 0 when omitted and may be negative, since no check is made here.
        /// </summary>
        private int daysToKeepEvents;
        /// <summary>
        /// Kept as a raw string and stored exactly as received; no parsing or validation happens in
        /// this model.
        /// </summary>
        private string databaseConnection;
        /// <summary>
        /// Gets or sets the name of the document.
        /// </summary>
        /// <value>The name of the document.</value>
        public string DocName { get => docName; set { docName = value; } }
        /// <summary>
        /// Gets or sets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias { get => alias; set { alias = value; } }
        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        /// <value>The Type.</value>
        public int Type { get => type; set { type = value; } }
        /// <summary>
        /// Gets or sets the type of the action.
        /// </summary>
        /// <value>The type of the action.</value>
        public int ActionType { get => actionType; set { actionType = value; } }
        /// <summary>
        /// Gets or sets the action value.
        /// </summary>
        /// <value>The action value.</value>
        public string ActionValue { get => actionValue; set { actionValue = value; } }
        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        /// <value>The parameter.</value>
        public string Parameter { get => parameter; set { parameter = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether [save events to disk].
        /// </summary>
        /// <value>
        /// <c>true</c> if [save events to disk]; otherwise, <c>false</c>.
        /// </value>
        public bool SaveEventsToDisk { get => saveEventsToDisk; set { saveEventsToDisk = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether [never delete events history].
        /// </summary>
        /// <value>
        /// <c>true</c> if [never delete events history]; otherwise, <c>false</c>.
        /// </value>
        public bool NeverDeleteEventsHistory { get => neverDeleteEventsHistory; set { neverDeleteEventsHistory = value; } }
        /// <summary>
        /// Gets or sets the days to keep events.
        /// </summary>
        /// <value>The days to keep events.</value>
        public int DaysToKeepEvents { get => daysToKeepEvents; set { daysToKeepEvents = value; } }
        /// <summary>
        /// Gets or sets the database connection.
        /// </summary>
        /// <value>The database connection.</value>
        public string DatabaseConnection { get => databaseConnection; set { databaseConnection = value; } }
    }
}
