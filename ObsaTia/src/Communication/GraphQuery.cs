/*
 * Describes one graphing setup that the parse loops match complete reply lines against.
 * QueryResponse and StreamResponse are regular expressions, matched case-insensitively, whose
 * named group value is parsed as an integer. Type chooses which of the two patterns is tried on
 * each line.
 */
using System;

namespace ObsaTia.Communication
{
    public class GraphQuery
    {
        #region VARIABLAES

        //Variables
        private String query;
        public String Query
        {
            get { return query; }
            set { query = value; }
        }

        //Streaming motor response.
        private String streamResponse; //Regex string
        public String StreamResponse
        {
            get { return streamResponse; }
            set { streamResponse = value; }
        }

        //Query motor response.
        private String queryResponse; //Regex string
        /// <summary>
        /// A match here also has its id group text parsed as the series id.
        /// </summary>
        public String QueryResponse
        {
            get { return queryResponse; }
            set { queryResponse = value; }
        }

        //A query description used for graph labeling
        private String description;
        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        private int k66Val;
        public int K66Val
        {
            get { return k66Val; }
            set { k66Val = value; }
        }

        //Is this a streaming query or query-only graph
        private GraphQueryType type;
        public GraphQueryType Type
        {
            get { return type; }
            set { type = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves StreamResponse null and Type at its zero value, QUERYONLY, so only QueryResponse
        /// is tried.
        /// </summary>
        public GraphQuery(String query, String queryResponse, String description)
        {
            this.query = query;
            this.queryResponse = queryResponse;
            this.description = description;
        }

        public GraphQuery()
        {
        }
        #endregion
    }
}
