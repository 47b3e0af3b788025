/*
 * Turns a prefab number into a float on demand: the implicit conversion evaluates the formula with
 * a small recursive parser of sums, products and factors, looking names up in the dictionary given
 * by SetContext. Spaces are stripped first, and any parse failure, text left over or unknown name
 * yields the plain value. A null FormulaFloat converts to 0.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A number set in a prefab, either a plain value or a formula over a spell's values (its
/// formula context, e.g. "10+level*5"). Without a formula, or without the context a formula
/// needs, it is the plain value.
/// </summary>
public class FormulaFloat
{
    public float value;
    public string formula;

    /// <summary>
    /// The reference is kept, not a copy, so later changes to the dictionary change what the
    /// formula evaluates to.
    /// </summary>
    private Dictionary<string, float> context;

    public FormulaFloat(float value)
    {
        this.value = value;
    }

    public void SetContext(Dictionary<string, float> context)
    {
        this.context = context;
    }

    public static implicit operator FormulaFloat(float value)
    {
        return new FormulaFloat(value);
    }

    public static implicit operator float(FormulaFloat f)
    {
        return f == null ? 0f : f.Evaluate();
    }

    private float Evaluate()
    {
        if (string.IsNullOrEmpty(formula))
        {
            return value;
        }
        string expression = formula.Replace(" ", string.Empty);
        int pos = 0;
        float result;
        // pos must reach the end of the text, so "1+2)" fails and falls back to value instead of
        // giving 3.
        if (!TryParseSum(expression, ref pos, out result) || pos != expression.Length)
        {
            return value;
        }
        return result;
    }

    // sum := product (('+'|'-') product)*; product := factor (('*'|'/') factor)*;
    // factor := number | name | '(' sum ')' | '-' factor
    private bool TryParseSum(string s, ref int pos, out float result)
    {
        if (!TryParseProduct(s, ref pos, out result))
        {
            return false;
        }
        while (pos < s.Length && (s[pos] == '+' || s[pos] == '-'))
        {
            char op = s[pos++];
            float right;
            if (!TryParseProduct(s, ref pos, out right))
            {
                return false;
            }
            // Left to right, so "10-2-3" gives 5; with level = 3, "10+level*5" gives 10 + 15 = 25,
            // because TryParseProduct consumes the product first.
            result = op == '+' ? result + right : result - right;
        }
        return true;
    }

    private bool TryParseProduct(string s, ref int pos, out float result)
    {
        if (!TryParseFactor(s, ref pos, out result))
        {
            return false;
        }
        while (pos < s.Length && (s[pos] == '*' || s[pos] == '/'))
        {
            char op = s[pos++];
            float right;
            if (!TryParseFactor(s, ref pos, out right))
            {
                return false;
            }
            // Dividing by zero follows float rules and gives infinity or NaN instead of throwing.
            result = op == '*' ? result * right : result / right;
        }
        return true;
    }

    private bool TryParseFactor(string s, ref int pos, out float result)
    {
        result = 0f;
        if (pos >= s.Length)
        {
            return false;
        }
        // Unary minus recurses on one factor, so "--2" is 2 and "-2*3" is (-2)*3.
        if (s[pos] == '-')
        {
            pos++;
            bool ok = TryParseFactor(s, ref pos, out result);
            result = -result;
            return ok;
        }
        if (s[pos] == '(')
        {
            pos++;
            if (!TryParseSum(s, ref pos, out result) || pos >= s.Length || s[pos] != ')')
            {
                return false;
            }
            pos++;
            return true;
        }
        int start = pos;
        // Digits and dots are taken greedily, so "1.2.3" fails float parsing and the whole formula
        // falls back to value.
        if (char.IsDigit(s[pos]) || s[pos] == '.')
        {
            while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.'))
            {
                pos++;
            }
            return float.TryParse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }
        // A stray operator such as "*" consumes nothing and fails on pos > start; a name succeeds
        // only with a context that holds it as a key.
        while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_'))
        {
            pos++;
        }
        return pos > start && context != null && context.TryGetValue(s.Substring(start, pos - start), out result);
    }
}
