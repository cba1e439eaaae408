/*
 * Draws a number on an object by swapping textures on its child planes, which it looks up by the
 * names PlaneText1 to PlaneText6. The methods that take a value first work out how many planes
 * that value needs. Only when that count differs from the last one drawn do they hide the
 * lowest-numbered unused planes and centre the shown ones around x = 0. They then write digit
 * textures, with the most significant digit on the first shown plane. Floats also get a point, one
 * truncated tenth digit and a trailing plane. m_CurDigitNum, m_CurNumber, m_fCurNumber and
 * m_Remainder carry state between calls.
 */
using UnityEngine;

public class ShowNumberTexture
{
    /// <summary>
    /// Number of PlaneText children the layout addresses; the divisor 100000 in the digit loops is
    /// 10 to the power m_MaxDigitNum - 1, so both must change together.
    /// </summary>
    private int m_MaxDigitNum = 6;

    /// <summary>
    /// Count of shown planes, taken from the highest-numbered plane down; six matches a freshly
    /// loaded prefab.
    /// </summary>
    private int m_CurDigitNum = 6;

    public GameObject m_NumberObject;

    /// <summary>
    /// Horizontal spacing of neighbouring planes in local units; the float point and tenth digit
    /// use two thirds of it.
    /// </summary>
    private float m_WidGap = 6.0f;

    private int m_CurNumber;

    /// <summary>
    /// Truncated first decimal digit of the last float given to SetCurDigitNum(float), e.g. 12.79
    /// gives 7; the float texture methods read it, so it is only valid after that call.
    /// </summary>
    private int m_Remainder;

    /// <summary>
    /// Local x of the whole digit for the last SetRealfloatNumberTexture value strictly between 1
    /// and 10; values below 1 put their leading 0 here, or at 0 if none was recorded.
    /// </summary>
    private float m_StartXpos;

    /// <summary>
    /// Instantiates a new object on each call and overwrites the reference to any earlier one, so
    /// DelNumber must run first to destroy that one.
    /// </summary>
    public void CreateNumber(int number, float gap)
    {
        m_NumberObject = Object.Instantiate(Resources.Load("UI/Number/NumberTexture")) as GameObject;
        // A new object is laid out as the prefab is, so nothing drawn before counts for it.
        m_CurNumber = 0;
        m_CurDigitNum = m_MaxDigitNum;

        m_WidGap = gap;

        if ((number == m_CurNumber) && (number != 0))
            return;

        m_CurNumber = number;

        int DNum = SetCurDigitNum(number);

        // With the count reset to six, any value under six digits runs the hide-and-centre pass.
        if (DNum != m_CurDigitNum)
        {
            m_CurDigitNum = DNum;

            if (number == 0)
                m_CurDigitNum = 1;
            

            SetHideNumber();

            SetNumberPosition();
        }

        SetNumberTexture();
    }

    /// <summary>
    /// Draws into a given object instead of loading one, keeping this instance's last number and
    /// count, so the layout pass runs only if the count differs from that last draw.
    /// </summary>
    public void CreateNumber(GameObject numberObject, int number, float gap)
    {
        m_NumberObject = numberObject;

        m_WidGap = gap;

        if ((number == m_CurNumber) && (number != 0))
            return;

        m_CurNumber = number;

        int DNum = SetCurDigitNum(number);

        if (DNum != m_CurDigitNum)
        {
            m_CurDigitNum = DNum;

            if (number == 0)
                m_CurDigitNum = 1;


            SetHideNumber();

            SetNumberPosition();
        }

        SetNumberTexture();
    }

    private float m_fCurNumber;

    public void CreateNumber(float number, float gap)
    {
        m_NumberObject = Object.Instantiate(Resources.Load("UI/Number/NumberTexture")) as GameObject;
        m_fCurNumber = 0;
        m_CurDigitNum = m_MaxDigitNum;

        m_WidGap = gap;

        if ((number == m_fCurNumber) && (number != 0))
            return;

        m_fCurNumber = number;

        // Must run before SetfloatNumberTexture because it also stores m_Remainder; 12.7 gives two
        // whole digits, plus point and tenth, plus the last plane, so 5.
        int DNum = SetCurDigitNum(number);
        // A whole part of zero still needs its plane for the "0" before the point or the "s".
        if ((int)number == 0)
            DNum++;

        // Unlike the integer path, 0.0 is not forced to one plane: it gets 1 from SetCurDigitNum
        // and 1 here, for a 0 and the s.
        if (DNum != m_CurDigitNum)
        {
            m_CurDigitNum = DNum;

            SetHideNumber();

            SetNumberPosition();
        }

        SetfloatNumberTexture();
    }

    /// <summary>
    /// Like CreateNumber(float), but drawn by SetRealfloatNumberTexture; a zero whole part gets no
    /// extra plane here, because that method's below-1 branch supplies the 0.
    /// </summary>
    public void CreateFloatNumber(float number, float gap)
    {
        m_NumberObject = Object.Instantiate(Resources.Load("UI/Number/NumberTexture")) as GameObject;
        m_fCurNumber = 0;
        m_CurDigitNum = m_MaxDigitNum;

        m_WidGap = gap;

        if ((number == m_fCurNumber) && (number != 0))
            return;

        m_fCurNumber = number;

        int DNum = SetCurDigitNum(number);

        if (DNum != m_CurDigitNum)
        {
            m_CurDigitNum = DNum;

            if (number == 0)
                m_CurDigitNum = 1;


            SetHideNumber();

            SetNumberPosition();
        }

        SetRealfloatNumberTexture();
    }

    /// <summary>
    /// Here number is a plane count, not a value; every child, hidden or not, gets the texture
    /// UI/Number/TexName.
    /// </summary>
    public void CreateIcon(int number, float gap, string TexName)
    {
        m_NumberObject = Object.Instantiate(Resources.Load("UI/Number/NumberTexture")) as GameObject;

        m_WidGap = gap;

        m_CurDigitNum = number;

        SetHideNumber();

        SetNumberPosition();

        SetAllChildNameTexture(TexName);
    }

    /// <summary>
    /// A pos of Vector3.zero and a scale of 1 leave those unchanged; pos sets the world position.
    /// The scale multiplies only the current x scale and applies it to all three axes, so (2, 1, 1)
    /// with 0.5 becomes (1, 1, 1). Repeated calls compound.
    /// </summary>
    public void SetNumberTransform(Vector3 pos, float scale)
    {
        if (pos != Vector3.zero)
        {
            m_NumberObject.transform.position = pos;
        }

        if (scale != 1.0f)
        {
            Vector3 orgScale = m_NumberObject.transform.localScale;

            m_NumberObject.transform.localScale = new Vector3(orgScale.x * scale, orgScale.x * scale, orgScale.x * scale);
        }
    }

    /// <summary>
    /// Same as SetNumberTransform, but it moves left one gap per hidden plane when two or more are
    /// hidden: three shown with gap 6 shift pos.x by (6 - 3) * 6 = 18, and one hidden means no
    /// shift.
    /// </summary>
    public void SetNumberLeftTransform(Vector3 pos, float scale)
    {
        if (pos != Vector3.zero)
        {
            float startPos = 0.0f;

            if ((m_MaxDigitNum - m_CurDigitNum) > 1)
                startPos = (m_MaxDigitNum - m_CurDigitNum) * m_WidGap;

            pos.x = pos.x - startPos;

            m_NumberObject.transform.position = pos;
        }

        if (scale != 1.0f)
        {
            Vector3 orgScale = m_NumberObject.transform.localScale;

            m_NumberObject.transform.localScale = new Vector3(orgScale.x * scale, orgScale.x * scale, orgScale.x * scale);
        }
    }

    /// <summary>
    /// Applies the argument as world Euler angles in degrees.
    /// </summary>
    public void SetNumberTransformRotate(Vector3 pos)
    {
        m_NumberObject.transform.eulerAngles = pos;
    }

    public void SetNumber(int number)
    {
        // The same nonzero value as the last draw needs no change. Zero is never skipped, so a
        // first SetNumber(0) draws even though m_CurNumber starts at 0.
        if ((number == m_CurNumber)&&(number != 0))
            return;
        
        m_CurNumber = number;

        int DNum = SetCurDigitNum(number);

        // Layout reruns only when the count changes: 45 to 78 just swaps textures, while 45 to 123
        // re-centres three planes.
        if (DNum != m_CurDigitNum)
        {
            m_CurDigitNum = DNum;

            // SetCurDigitNum returns 0 for 0, but one plane is needed to show the 0.
            if (number == 0)
                m_CurDigitNum = 1;
            

            SetHideNumber();

            SetNumberPosition();
        }

        SetNumberTexture();
    }

    public void SetNumber(float number)
    {
        if((number == m_fCurNumber)&&(number != 0))
            return;

        m_fCurNumber = number;

        int DNum = SetCurDigitNum(number);
        // A whole part of zero still needs its plane for the "0" before the point or the "s".
        if ((int)number == 0)
            DNum++;

        // For 0.5, point, tenth and s give 3, plus 1 above gives 4 planes, PlaneText3 to
        // PlaneText6.
        if (DNum != m_CurDigitNum)
        {
            m_CurDigitNum = DNum;

            SetHideNumber();

            SetNumberPosition();
        }

        SetfloatNumberTexture();
    }

    /// <summary>
    /// Update counterpart of CreateFloatNumber, drawing into the existing object.
    /// </summary>
    public void SetFloatNumber(float number)
    {
         if((number == m_fCurNumber)&&(number != 0))
            return;

        m_fCurNumber = number;

        int DNum = SetCurDigitNum(number);

        if (DNum != m_CurDigitNum)
        {
            m_CurDigitNum = DNum;

            if (number == 0)
                m_CurDigitNum = 1;


            SetHideNumber();

            SetNumberPosition();
        }

        SetRealfloatNumberTexture();
    }

    /// <summary>
    /// Counts digits by dividing from 100000 down and returning the place of the first nonzero
    /// quotient: 4520 gives 0, 0, then 4 at 1000, so 4. For nonnegative values it returns 0 for 0
    /// and 6 for anything from 100000 up.
    /// </summary>
    public int SetCurDigitNum(int number)
    {
        int tenthousands = 100000;

        for (int lcv = m_MaxDigitNum; 0 < lcv; lcv--)
        {
            if ((number / tenthousands) != 0)
                return lcv;

            tenthousands = tenthousands / 10;
        }

        return 0;
    }

    /// <summary>
    /// Counts whole-part digits as the integer overload does (0 for a zero whole part), adds two
    /// for point and tenth when the tenth is nonzero, and adds one for the last plane: 12.7 gives
    /// 5, 12.0 gives 3.
    /// </summary>
    public int SetCurDigitNum(float number)
    {
        int fnumber = (int)number;

        int tenthousands = 100000;

        int curDigit = 0;

        for (int lcv = m_MaxDigitNum; 0 < lcv; lcv--)
        {
            if ((fnumber / tenthousands) != 0)
            {
                curDigit = lcv;

                break;
            }

            tenthousands = tenthousands / 10;          
        }

        // Truncates rather than rounds: 3.96 becomes 39, so the tenth is 9.
        int remainder = (int)(number * 10.0f);

        m_Remainder = remainder % 10;

        if (m_Remainder != 0)
        {
            curDigit = curDigit + 2;//add point and one digit(0.1)
        }

        curDigit++;//last digit "s"

        return curDigit;
    }

    /// <summary>
    /// Hides the first m_MaxDigitNum - m_CurDigitNum planes and activates the rest; with 4 shown,
    /// PlaneText1 and PlaneText2 are hidden.
    /// </summary>
    public void SetHideNumber()
    {
        int lcv;

        for ( lcv = 1; lcv <= m_MaxDigitNum; lcv++)
        {
            int predigit = m_MaxDigitNum - m_CurDigitNum;

            if ( lcv <= predigit)
            {
                SetChildNameActive("PlaneText" + lcv.ToString(),false);
            }
            else
            {
                SetChildNameActive("PlaneText" + lcv.ToString(),true);
            }
        }
    }

    /// <summary>
    /// Centres the shown planes on local x = 0, one gap apart, changing only x. With gap g, four
    /// planes put PlaneText3 to PlaneText6 at -1.5g, -0.5g, 0.5g and 1.5g, and three planes put
    /// PlaneText4 to PlaneText6 at -g, 0 and g.
    /// </summary>
    public void SetNumberPosition()
    {
        bool even = true;

        if ((m_CurDigitNum % 2) == 1)
            even = false;

        if (even == true)
        {
            for (int lcv = 1; lcv <= m_CurDigitNum; lcv++)
            {
                int middle = m_CurDigitNum / 2;

                int middle1 = m_CurDigitNum / 2 + 1;

                int predigit = m_MaxDigitNum - (m_CurDigitNum - 1);

                float xpos = 0;

                if (middle == lcv)
                {
                    xpos = -(m_WidGap / 2);
                }
                else if(middle1 == lcv)
                {
                    xpos = (m_WidGap / 2);
                }
                else if(middle > lcv)
                {
                    int temp = middle - lcv;

                    xpos = -(m_WidGap / 2) - (m_WidGap * temp);
                }
                else if (middle1 < lcv)
                {
                    int temp = lcv - middle1;

                    xpos = ( m_WidGap / 2) + (m_WidGap * temp);
                }                

                SetChildNamePosition("PlaneText" + ( predigit + (lcv-1) ).ToString(),xpos);
            }
        }
        else
        {
            for (int lcv = 1; lcv <= m_CurDigitNum; lcv++)
            {
                int middle1 = m_CurDigitNum / 2 + 1;

                int predigit = m_MaxDigitNum - (m_CurDigitNum - 1);

                float xpos = 0;

                if (middle1 > lcv)
                {
                    int temp = middle1 - lcv;

                    xpos = -(m_WidGap*temp);
                }
                else if (middle1 < lcv)
                {
                    int temp = lcv - middle1;

                    xpos = (m_WidGap*temp);
                }

                SetChildNamePosition("PlaneText" + (predigit + (lcv-1)).ToString(), xpos);
            }
        }
    }

    /// <summary>
    /// Peels digits off from the highest place, but only for the lowest m_CurDigitNum places: 4520
    /// on 4 planes puts 4, 5, 2 and 0 on PlaneText3 to PlaneText6.
    /// </summary>
    public void SetNumberTexture()
    {
        int predigit = m_MaxDigitNum - (m_CurDigitNum - 1);

        int quant = m_CurNumber;

        int tenthousands = 100000;

        for (int lcv = m_MaxDigitNum; 0 < lcv; lcv--)
        {
            if (lcv <= m_CurDigitNum)
            {
                int digit = quant / tenthousands;

                quant = quant - (digit * tenthousands);

                SetChildNameTexture("PlaneText" + (predigit + (m_CurDigitNum - lcv)).ToString(),digit);
            }

            tenthousands = tenthousands / 10;
        }        
    }

    /// <summary>
    /// The digit loop runs once per shown plane, so its target is shifted back by 3 (point, tenth,
    /// last plane) or by 1 (last plane), putting the whole digits before those planes.
    /// </summary>
    public void SetfloatNumberTexture()
    {
        int predigit = m_MaxDigitNum - (m_CurDigitNum - 1);

        int fnumber = (int)m_fCurNumber;

        int currentDigit = 0;

        int tenthousands = 100000;

        for (int lcv = m_MaxDigitNum; 0 < lcv; lcv--)
        {
            if (lcv <= m_CurDigitNum)
            {
                int digit = fnumber / tenthousands;

                fnumber = fnumber - (digit * tenthousands);

                currentDigit = predigit + (m_CurDigitNum - lcv);

                if (m_Remainder != 0)
                {
                    currentDigit = currentDigit - 3;//three digit
                }
                else
                {
                    currentDigit = currentDigit - 1;//one digit
                }

                SetChildNameTexture("PlaneText" + (currentDigit).ToString(), digit);
            }

            tenthousands = tenthousands / 10;
        }


        // Trace for 12.7 with gap g after a fresh layout: 1 and 2 land on PlaneText2 and
        // PlaneText3, with PlaneText3 at -g. The point goes to PlaneText4 at -g + g/1.5, the 7 to
        // PlaneText5 one step further, and s to PlaneText6 a full gap beyond that.
        float xpos = 0;

        if (m_Remainder != 0)
        {
            xpos = GetChildNamePosition("PlaneText" + (currentDigit).ToString());

            currentDigit++;

            SetChildIndexSignTexture(currentDigit,"number_point");

            xpos = xpos + m_WidGap/1.5f;

            SetChildNamePosition("PlaneText" + (currentDigit).ToString(),xpos);

            currentDigit++;

            SetChildNameTexture("PlaneText" + (currentDigit).ToString(),m_Remainder);

            xpos = xpos + m_WidGap/1.5f;

            SetChildNamePosition("PlaneText" + (currentDigit).ToString(), xpos);
        }

        // Without a tenth, xpos is still 0, so the s plane goes to x = g whatever the digit count.
        currentDigit++;

        SetChildIndexSignTexture(currentDigit, "s");

        SetChildNamePosition("PlaneText" + (currentDigit).ToString(), xpos + m_WidGap);
    }

     /// <summary>
     /// Places digits, point and tenth as SetfloatNumberTexture does, but the last plane shows the
     /// digit-9 texture, and values below 1 get a 0 put onto PlaneText3.
     /// </summary>
     public void SetRealfloatNumberTexture()
    {
        int predigit = m_MaxDigitNum - (m_CurDigitNum - 1);

        int fnumber = (int)m_fCurNumber;

        int currentDigit = 0;

        int tenthousands = 100000;

        for (int lcv = m_MaxDigitNum; 0 < lcv; lcv--)
        {
            if (lcv <= m_CurDigitNum)
            {
                int digit = fnumber / tenthousands;

                fnumber = fnumber - (digit * tenthousands);

                currentDigit = predigit + (m_CurDigitNum - lcv);

                if (m_Remainder != 0)
                {
                    currentDigit = currentDigit - 3;//three digit
                }
                else
                {
                    currentDigit = currentDigit - 1;//one digit
                }

                SetChildNameTexture("PlaneText" + (currentDigit).ToString(), digit);
            }

            tenthousands = tenthousands / 10;
        }


        // 1.0 itself is excluded; the stored x is reused by the below-1 branch on later calls.
        if ((m_fCurNumber > 1)&&(m_fCurNumber < 10)) //exception..
        {           
            m_StartXpos = GetChildNamePosition("PlaneText" + (currentDigit).ToString());
        }


        float xpos = 0;

        if (m_Remainder != 0)
        {
            xpos = GetChildNamePosition("PlaneText" + (currentDigit).ToString());

            // 0.5 needs 3 planes, PlaneText4 to PlaneText6, so the loop's 0 lands on hidden
            // PlaneText3; that plane is activated and placed here, and it stays active until a
            // later SetHideNumber.
            if (m_fCurNumber < 1)//exception..
            {
                xpos = m_StartXpos;

                currentDigit = 3;

                SetChildNameActive("PlaneText" + (currentDigit).ToString(),true);

                SetChildNameTexture("PlaneText" + (currentDigit).ToString(), 0);//0

                SetChildNamePosition("PlaneText" + (currentDigit).ToString(),xpos);
            }

            currentDigit++;

            SetChildIndexSignTexture(currentDigit, "number_point");

            xpos = xpos + m_WidGap/1.5f;

            SetChildNamePosition("PlaneText" + (currentDigit).ToString(), xpos);

            currentDigit++;

            SetChildNameTexture("PlaneText" + (currentDigit).ToString(), m_Remainder);

            xpos = xpos + m_WidGap/1.5f;

            SetChildNamePosition("PlaneText" + (currentDigit).ToString(), xpos);
        }

        currentDigit++;

        // Loads number_09 through SetChildNameTexture and sits one full gap right of the tenth, or
        // at x = g without one.
        SetChildNameTexture("PlaneText" + (currentDigit).ToString(), 9);

        SetChildNamePosition("PlaneText" + (currentDigit).ToString(), xpos + m_WidGap);
    }

    /// <summary>
    /// Clears the reference, so a second call does nothing; the child helpers dereference
    /// m_NumberObject unchecked and need a Create call before use.
    /// </summary>
    public void DelNumber()
    {
        if (m_NumberObject != null)
        {
            Object.Destroy(m_NumberObject);

            m_NumberObject = null;
        }
    }

    public GameObject GetNumberGameObject()
    {
        return m_NumberObject;
    }

    /// <summary>
    /// Iterating a Transform yields only direct children; every child with that name is switched,
    /// along with its descendants.
    /// </summary>
    public void SetChildNameActive(string name, bool active)
    {
        foreach (Transform go in m_NumberObject.transform)
        {
            if( go.gameObject.name == name)
            {
                go.gameObject.SetActiveRecursively(active);
            }
        }
    }

    /// <summary>
    /// Keeps y and z; a name with no matching child, such as PlaneText0, changes nothing.
    /// </summary>
    public void SetChildNamePosition(string name,float posX)
    {
        foreach (Transform go in m_NumberObject.transform)
        {
            if (go.gameObject.name == name)
            {
                Vector3 defPos = go.transform.localPosition;

                go.transform.localPosition = new Vector3(posX, defPos.y, defPos.z);
            }
        }
    }

    /// <summary>
    /// Returns the first match's local x, or 0 when no child has that name.
    /// </summary>
    public float GetChildNamePosition(string name)
    {
        foreach (Transform go in m_NumberObject.transform)
        {
            if (go.gameObject.name == name)
            {
                Vector3 defPos = go.transform.localPosition;

                return defPos.x;
            }
        }

        return 0.0f;
    }

    /// <summary>
    /// Loads UI/Number/number_0 plus the digit, with 0 spelled 00: 7 loads number_07. Reading
    /// renderer.material gives each plane its own material instance, so other planes keep their
    /// textures.
    /// </summary>
    public void SetChildNameTexture(string name,int num)
    {
        foreach (Transform go in m_NumberObject.transform)
        {
            if (go.gameObject.name == name)
            {
                string numberName;

                if (num == 0)
                {
                    numberName = "00";
                }
                else
                {
                    numberName = "0" + num.ToString();
                }

                go.renderer.material.mainTexture = Resources.Load("UI/Number/number_" + numberName) as Texture;
            }
        }
    }

    public void SetAllChildNameTexture(string texName)
    {
        foreach (Transform go in m_NumberObject.transform)
        {           
            go.renderer.material.mainTexture = Resources.Load("UI/Number/" + texName) as Texture;
        }        
    }

    /// <summary>
    /// index counts from 1 over the shown planes: with 4 shown, index 2 names PlaneText4.
    /// </summary>
    public void SetChildIndexTexture(int index,string texName)
    {
        int predigit = m_MaxDigitNum - (m_CurDigitNum - 1);

        string name = "PlaneText" + (predigit + (index - 1)).ToString();

        foreach (Transform go in m_NumberObject.transform)
        {
            if (go.gameObject.name == name)
            {
                go.renderer.material.mainTexture = Resources.Load("UI/Number/" + texName) as Texture;
            }
        } 
    }

    /// <summary>
    /// Here index is the raw plane number, as the float methods pass their running plane counter.
    /// </summary>
    public void SetChildIndexSignTexture(int index,string texName)
    {
        string name = "PlaneText" + (index).ToString();

        foreach (Transform go in m_NumberObject.transform)
        {
            if (go.gameObject.name == name)
            {
                go.renderer.material.mainTexture = Resources.Load("UI/Number/" + texName) as Texture;
            }
        } 
    }


}
