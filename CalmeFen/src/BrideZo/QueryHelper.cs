/*
 * Builds parenthesized SQL WHERE fragments from search values: date ranges, exact matches,
 * substrings, references, tokens and regular expressions. Most methods split the value on commas
 * and OR the per-value conditions across the given columns. Values pass through SOut.String or
 * SOut.DateT before entering the SQL text. Reference and token values are reduced to ids or codes
 * and handed to ConstructEqualsClause. Bad prefixes or reference types throw FHIRException with
 * HTTP 400.
 */
using System;
using System.Linq;
using WeldaNex;
using CodeBase;
using DataConnectionBase;

namespace BrideZo
{
  public class QueryHelper
  {
    /// <summary>
    /// Each comma-separated value becomes one comparison on columnName, and the comparisons are
    /// ORed. For example, "lt2000-01-01,gt2020-01-01" on Birthdate gives " (Birthdate&lt;A OR
    /// Birthdate&gt;B)". A is the SOut.DateT form of the first value's period start, and B is that
    /// of the second value's period end.
    /// </summary>
    public static string ContructDateClause(string urlParamKey, string urlParamVal, string columnName)
    {
      string whereClause = " (" + columnName;
      int valCount = 0; //Used to track how many OR conditions there are.
      foreach (string iPattern in urlParamVal.Split(','))
      {
        if (++valCount > 1)
        {
          whereClause += " OR " + columnName; //This adds support for OR conditions in same param (e.g. birthdate=lt2000-01-01,gt2020-01-01)
        }
        DateQueryParam dateParam = new DateQueryParam(iPattern);
        // No prefix and "eq" build the same BETWEEN test, which includes both the period's start
        // and its end.
        if (dateParam.Prefix == "")
        {
          whereClause += " BETWEEN " + SOut.DateT(dateParam.ToBeginningOfPeriod());
          whereClause += " AND " + SOut.DateT(dateParam.ToEndOfPeriod());
        }
        else if (dateParam.Prefix == "eq")
        {
          whereClause += " BETWEEN " + SOut.DateT(dateParam.ToBeginningOfPeriod());
          whereClause += " AND " + SOut.DateT(dateParam.ToEndOfPeriod());
        }
        else if (dateParam.Prefix == "ne")
        {
          whereClause += " NOT BETWEEN " + SOut.DateT(dateParam.ToBeginningOfPeriod());
          whereClause += " AND " + SOut.DateT(dateParam.ToEndOfPeriod());
        }
        else if (dateParam.Prefix == "lt")
        {
          // lt compares against the period's start and gt against its end, so neither admits a
          // date inside the named period. le and ge use the opposite boundaries and admit the
          // whole period.
          whereClause += "<" + SOut.DateT(dateParam.ToBeginningOfPeriod());
        }
        else if (dateParam.Prefix == "gt")
        {
          whereClause += ">" + SOut.DateT(dateParam.ToEndOfPeriod());
        }
        else if (dateParam.Prefix == "le")
        {
          whereClause += "<=" + SOut.DateT(dateParam.ToEndOfPeriod());
        }
        else if (dateParam.Prefix == "ge")
        {
          whereClause += ">=" + SOut.DateT(dateParam.ToBeginningOfPeriod());
        }
        else
        {
          // Any other prefix aborts the whole clause, even when earlier values built fine. The
          // exception names the prefix, echoes the full key=value pair and carries HTTP 400.
          throw new FHIRException(Lans.g("FormFHIR", "Invalid search prefix:") + " "
              + dateParam.Prefix + " "
              + Lans.g("FormExportDdlMssql", "of birthdate of the parameter"), IssueSeverity.error, IssueType.structure, "MISSING_OR_INVALID_PARAMETER"
              , Lans.g("FormFHIR", "Invalid search prefix:") + " "
              + urlParamKey + "=" + urlParamVal + " "
              + Lans.g("FormExportDdlMssql", "of the parameter"), System.Net.HttpStatusCode.BadRequest);
        }
      }
      whereClause += ")";
      return whereClause;
    }

    /// <summary>
    /// Every value passes through SOut.String. For example, values v1,v2 with columns X,Y give
    /// "((X IN ('v1','v2')) OR (Y IN ('v1','v2')))", where v1 and v2 stand for the escaped forms.
    /// </summary>
    public static string ConstructEqualsClause(string urlParamVal, params string[] columnNames)
    {
      string inCommaSeparatedList = @"('" + string.Join("','", urlParamVal.Split(',').Select(x => SOut.String(x))) + @"')";
      // Join places " IN list) OR (" between the column names, and the last column gets its " IN
      // list" after the join. A single column X therefore gives "((X IN (...)))".
      return @"((" + string.Join(@" IN " + inCommaSeparatedList + @") OR (", columnNames) + @" IN " + inCommaSeparatedList + @"))";
    }

    /// <summary>
    /// Every value is tested against every column with a LIKE that has wildcards on both sides, and
    /// all the tests are ORed. Values a,b on columns X,Y give "(X LIKE '%a%' OR Y LIKE '%a%' OR X
    /// LIKE '%b%' OR Y LIKE '%b%')".
    /// </summary>
    public static string ConstructLikeClause(string urlParamVal, params string[] columnNames)
    {
      string likeWhereClause = "(";
      int valCount = 0;
      foreach (string val in urlParamVal.Split(','))
      {
        if (++valCount > 1)
        {
          likeWhereClause += " OR ";
        }
        likeWhereClause += string.Join(@" LIKE '%" + SOut.String(val) + @"%' OR ", columnNames) + @" LIKE '%" + SOut.String(val) + @"%'";
      }
      return likeWhereClause + ")";
    }

    /// <summary>
    /// A reference with no type is accepted. A reference naming a type other than resourceType
    /// throws BadRequest. The ids are matched as ConstructEqualsClause matches its values.
    /// </summary>
    public static string ConstructReferenceEqualsClause(string urlParamKey, string urlParamVal, ResourceType resourceType, params string[] columnNames)
    {
      // Ids are rejoined with commas, none before the first, so ConstructEqualsClause can split
      // them again. The type check runs per value, so one mistyped reference fails the whole
      // search.
      string valuesInCommaSeparatedList = "";
      foreach (string val in urlParamVal.Split(','))
      {
        SearchReference searchRef = new SearchReference(urlParamKey, val);
        if (searchRef.ReferenceType != ResourceType.Null && searchRef.ReferenceType != resourceType)
        {
          throw new FHIRException("Search parameter " + urlParamKey + " only supports references of type " + resourceType.ToString() + ".", IssueSeverity.fatal, IssueType.value, System.Net.HttpStatusCode.BadRequest);
        }
        if (valuesInCommaSeparatedList != "")
        {
          valuesInCommaSeparatedList += ",";
        }
        valuesInCommaSeparatedList += searchRef.Id;
      }
      return ConstructEqualsClause(valuesInCommaSeparatedList, columnNames);
    }

    /// <summary>
    /// Only the code part of each token is used, so any system part never narrows the match. The
    /// codes are matched as ConstructEqualsClause matches its values.
    /// </summary>
    public static string ConstructTokenEqualsClause(string urlParamVal, params string[] columnNames)
    {
      // Codes are rejoined with commas, none before the first, so ConstructEqualsClause can split
      // them again.
      string valuesInCommaSeparatedList = "";
      foreach (string val in urlParamVal.Split(','))
      {
        SearchToken searchToken = new SearchToken(val);
        if (valuesInCommaSeparatedList != "")
        {
          valuesInCommaSeparatedList += ",";
        }
        valuesInCommaSeparatedList += searchToken.Code;
      }
      return ConstructEqualsClause(valuesInCommaSeparatedList, columnNames);
    }

    /// <summary>
    /// Unlike the other methods, this one does not split the value on commas. The whole string is
    /// one pattern, escaped once and tested against each column, so columns X,Y give "(X REGEXP 'p'
    /// OR Y REGEXP 'p')".
    /// </summary>
    public static string ConstructRegexpClause(string regexpVal, params string[] columnNames)
    {
      string escapedRegexpVal = SOut.String(regexpVal);
      return @"(" + string.Join(@" REGEXP '" + escapedRegexpVal + @"' OR ", columnNames) + @" REGEXP '" + escapedRegexpVal + @"')";
    }

    /// <summary>
    /// Compares the row range from dateColumnFrom to dateColumnTo with the period named by a single
    /// dateParam, according to its prefix.
    /// </summary>
    public static string ConstructDateComparison(string dateColumnFrom, string dateColumnTo, DateQueryParam dateParam)
    {
      string whereClause = "";
      // No prefix and "eq" require the row range to overlap the period: from must be at or before
      // the period end, and to at or after its start. The DbHelper.Year of the to-column must also
      // exceed that of the from-column.
      if (dateParam.Prefix == "")
      {
        whereClause = "(" + dateColumnFrom + " <= " + SOut.DateT(dateParam.ToEndOfPeriod()) + " AND " + dateColumnTo + " >= " + SOut.DateT(dateParam.ToBeginningOfPeriod()) + " AND " + DbHelper.Year(dateColumnTo) + ">" + DbHelper.Year(dateColumnFrom) + ")";
      }
      else if (dateParam.Prefix == "eq")
      {
        whereClause = "(" + dateColumnFrom + " <= " + SOut.DateT(dateParam.ToEndOfPeriod()) + " AND " + dateColumnTo + " >= " + SOut.DateT(dateParam.ToBeginningOfPeriod()) + " AND " + DbHelper.Year(dateColumnTo) + ">" + DbHelper.Year(dateColumnFrom) + ")";
      }
      else if (dateParam.Prefix == "ne")
      {
        // "ne" is the exact negation of the "eq" test: each AND term is flipped, and the terms are
        // joined by OR.
        whereClause = "(" + dateColumnFrom + " > " + SOut.DateT(dateParam.ToEndOfPeriod()) + " OR " + dateColumnTo + " < " + SOut.DateT(dateParam.ToBeginningOfPeriod()) + " OR " + DbHelper.Year(dateColumnTo) + "<=" + DbHelper.Year(dateColumnFrom) + ")";
      }
      else if (dateParam.Prefix == "lt")
      {
        // lt, gt, le and ge each test both columns against a single period boundary. le and ge
        // also add the same DbHelper.Year condition as "eq".
        whereClause = "(" + dateColumnFrom + " >  " + SOut.DateT(dateParam.ToEndOfPeriod()) + " AND " + dateColumnTo + " < " + SOut.DateT(dateParam.ToEndOfPeriod()) + ")";
      }
      else if (dateParam.Prefix == "gt")
      {
        whereClause = "(" + dateColumnFrom + " >= " + SOut.DateT(dateParam.ToBeginningOfPeriod()) + " AND " + dateColumnTo + " > " + SOut.DateT(dateParam.ToBeginningOfPeriod()) + ")";
      }
      else if (dateParam.Prefix == "le")
      {
        whereClause = "(" + dateColumnFrom + " >  " + SOut.DateT(dateParam.ToBeginningOfPeriod()) + " AND " + dateColumnTo + " <  " + SOut.DateT(dateParam.ToBeginningOfPeriod()) + " AND " + DbHelper.Year(dateColumnFrom) + "<" + DbHelper.Year(dateColumnTo) + ")";
      }
      else if (dateParam.Prefix == "ge")
      {
        whereClause = "(" + dateColumnFrom + " <= " + SOut.DateT(dateParam.ToEndOfPeriod()) + " AND " + dateColumnTo + " <= " + SOut.DateT(dateParam.ToEndOfPeriod()) + " AND " + DbHelper.Year(dateColumnFrom) + "<" + DbHelper.Year(dateColumnTo) + ")";
      }
      else
      {
        // Unlike ContructDateClause, this exception carries no error code and does not echo the
        // key and value.
        throw new FHIRException(Lans.g("FormFHIR", "Invalid search prefix:") + " "
            + dateParam.Prefix + " "
            + Lans.g("FormExportDdlMssql", "of birthdate of the parameter"), IssueSeverity.error, IssueType.structure, System.Net.HttpStatusCode.BadRequest);
      }
      return whereClause;
    }
  }
}
