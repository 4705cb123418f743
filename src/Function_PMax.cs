using System;
using System.Collections.Generic;
using NorleriaDefines; 
using MathematicalOperators;
using DataVectorOperations;
using EquationParser.Properties;

namespace EquationParser
{
    
    /// <summary>
    /// Function Class for PMax
    /// </summary>
    public class Function_PMax : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PMax
        /// </summary>
        /// <returns></returns>
        public Function_PMax()
        {
            m_BaseFunctionName = "Pmax";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleArea;
            // Two to four arguments: start x, end x, then optional EndY and StartY.
            m_NumParameters = 4; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
            m_ArgumentsAreXAxisUnits = true;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            // The first two arguments bound the region in x-axis units, since
            // m_ArgumentsAreXAxisUnits is set. Each must be a boxed double or the cast throws.
            Double StartX = (Double)Value[0];
            Double EndX = (Double)Value[1];

            // The optional third and fourth arguments default to -1, the value that marks them as
            // omitted for the region calculation.
            Double EndY = -1.0;
            Double StartY = -1.0;

            if (NumberOfParameters >= 3)
                EndY = (Double)Value[2];

            if (NumberOfParameters >= 4)
                StartY = (Double)Value[3];

            // Peak Max (Return zero on error or undefined.)
            double ResultValue = 0.0;

            // -1 marks an argument as not given. If EndY is absent, StartY is treated as absent
            // too, even when it was passed, so the last two arguments are taken only as a pair or
            // with EndY alone.
            if (EndY == -1.0)
            {

                EndY = -1;
                StartY = -1;
            }
            else if (StartY == -1.0)
            {
                StartY = -1;
            }

            // Without a data vector the result stays 0.0 and success is still reported, so 0
            // stands for both "no data" and a real zero.
            if (m_DataVector != null)
                DataVectorOperations.Area.PkMaxCalc(m_DataVector, StartX, EndX, EndY, StartY, ref ResultValue);

            Result = ResultValue;

            return true;
        }
        /// <summary>
        /// Set data vector for this function to operate on.
        /// </summary>
        /// <param name="data">The data vector</param>
        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }


    /// <summary>
    /// Function Class for PAvg
    /// </summary>
    public class Function_PAvg : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PAvg
        /// </summary>
        /// <returns></returns>
        public Function_PAvg()
        {
            m_BaseFunctionName = "Pavg";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleArea;
            m_NumParameters = 4; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
            m_ArgumentsAreXAxisUnits = true;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Double StartX = (Double)Value[0];
            Double EndX = (Double)Value[1];

            Double EndY = -1.0;
            Double StartY = -1.0;

            if (NumberOfParameters >= 3)
                EndY = (Double)Value[2];

            if (NumberOfParameters >= 4)
                StartY = (Double)Value[3];

            // Peak Average (Return zero on error or undefined.)
            double ResultValue = 0.0;

            // -1 marks an argument as not given. A missing EndY discards StartY as well.
            if (EndY == -1.0)
            {

                EndY = -1;
                StartY = -1;
            }
            else if (StartY == -1.0)
            {
                StartY = -1;
            }

            if (m_DataVector != null)
                DataVectorOperations.Area.PkAvgCalc(m_DataVector, StartX, EndX, EndY, StartY, ref ResultValue);

            Result = ResultValue;

            return true;
        }
        /// <summary>
        /// Set data vector for this function to operate on.
        /// </summary>
        /// <param name="data">The data vector</param>
        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for PLoc
    /// </summary>
    public class Function_PLoc : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PLoc
        /// </summary>
        /// <returns></returns>
        public Function_PLoc()
        {
            m_BaseFunctionName = "Ploc";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleArea;
            m_NumParameters = 4; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
            m_ArgumentsAreXAxisUnits = true;
        }

        
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Double StartX = (Double)Value[0];
            Double EndX = (Double)Value[1];

            Double EndY = -1.0;
            Double StartY = -1.0;

            if (NumberOfParameters >= 3)
                EndY = (Double)Value[2];

            if (NumberOfParameters >= 4)
                StartY = (Double)Value[3];

            double ResultValue = 0.0;

            // -1 marks an argument as not given. A missing EndY discards StartY as well.
            if (EndY == -1.0)
            {

                EndY = -1;
                StartY = -1;
            }
            else if (StartY == -1.0)
            {
                StartY = -1;
            }

            if (m_DataVector != null)
                DataVectorOperations.Area.PkLocCalc(m_DataVector, StartX, EndX, EndY, StartY, ref ResultValue);

            Result = ResultValue;

            return true;
        }
        /// <summary>
        /// Set data vector for this function to operate on.
        /// </summary>
        /// <param name="data">The data vector</param>
        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

   
    /// <summary>
    /// Function Class for PWidth
    /// </summary>
    public class Function_PWidth : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PWidth
        /// </summary>
        /// <returns></returns>
        public Function_PWidth()
        {
            m_BaseFunctionName = "Pwidth";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExamplePWidth;
            // Two or three arguments: start x, end x, and an optional cutoff.
            m_NumParameters = 3; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Double StartX = (Double)Value[0];
            Double EndX = (Double)Value[1];

            // The cutoff defaults to 50, which is passed as the level argument of PkWidthCalc. A
            // third argument overrides it.
            Double HalfMaxCutoff = 50.0;

            if (NumberOfParameters == 3)
                HalfMaxCutoff = (Double)Value[2];

            // Peak Width (Return zero on error or undefined.)
            double ResultValue = 0.0;


            if (m_DataVector != null)
                DataVectorOperations.Area.PkWidthCalc(m_DataVector, HalfMaxCutoff, StartX, EndX,  ref ResultValue);

            Result = ResultValue;

            return true;
        }
        /// <summary>
        /// Set data vector for this function to operate on.
        /// </summary>
        /// <param name="data">The data vector</param>
        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for PkHgt
    /// </summary>
    public class Function_PkHgt : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PkHgt
        /// </summary>
        /// <returns></returns>
        public Function_PkHgt()
        {
            m_BaseFunctionName = "PkHgt";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleArea;
            // One to seven arguments. Only counts 7 and 4 take the long forms.
            m_NumParameters = 7; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 1;
            m_NumRegionArgs = 2;
            m_ArgumentsAreXAxisUnits = true;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            double ResultValue = 0;

            Double EndX = (Double)Value[0];
            Double StartX = (Double)Value[0];
            Double StartY = -1.0;
            Double EndY = -1.0;
            Double LeftX = -1.0;
            Double LeftY = -1.0;
            Double RightX = -1.0;
            Double RightY = -1.0;

            // Three call shapes are accepted: 7 arguments, 4 arguments, or 1 to 3 arguments. Any
            // other count falls through to the short form and ignores the extra values.
            if (NumberOfParameters == 7)
            {
                StartY = (Double)Value[1];
                EndY = (Double)Value[2];
                LeftX = (Double)Value[3];
                LeftY = (Double)Value[4];
                RightX = (Double)Value[5];
                RightY = (Double)Value[6];

                //only return 1 value
                if (m_DataVector != null)
                    DataVectorOperations.Area.PkAvgCalc(m_DataVector, StartX, EndX, StartY, EndY, LeftX, LeftY, RightX, RightY, ref ResultValue);

            }
            else if (NumberOfParameters == 4)
            {
                StartY = (Double)Value[1];
                EndY = (Double)Value[2];
                LeftX = (Double)Value[3];

                //only return 1 value
                if (m_DataVector != null)
                    DataVectorOperations.Area.PkAvgCalc(m_DataVector, StartX, EndX, StartY, EndY, LeftX, LeftY, RightX, RightY, ref ResultValue);
            }
            else
            {
                if (NumberOfParameters >= 2)
                    StartY = (Double)Value[1];

                if (NumberOfParameters >= 3)
                    RightX = (Double)Value[2];

                // In the short form, a missing second argument also discards the third, as with
                // the -1 markers in the other peak functions.
                if (StartY == -1.0)
                {
                    StartY = -1;

                    RightX = -1;
                }
                else if (RightX == -1.0)
                {
                    RightX = -1;
                }
          
                if (m_DataVector != null)
                    DataVectorOperations.Area.PkAvgCalc(m_DataVector, StartX, EndX, StartY, RightX, ref ResultValue);

            }

            Result = ResultValue;

            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }

    }

    
    /// <summary>
    /// Function Class for PkArea
    /// </summary>
    public class Function_PkArea : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PkArea
        /// </summary>
        /// <returns></returns>
        public Function_PkArea()
        {
            m_BaseFunctionName = "PkArea";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleArea;
            // Two to eight arguments. Only counts 8 and 5 take the long forms.
            m_NumParameters = 8; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
            m_ArgumentsAreXAxisUnits = true;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            double ResultValue = 0;

            Double EndX = (Double)Value[1];
            Double StartX = (Double)Value[0];
            Double StartY = -1.0;
            Double EndY = -1.0;
            Double LeftX = -1.0;
            Double LeftY = -1.0;
            Double RightX = -1.0;
            Double RightY = -1.0;

            // Three call shapes are accepted: 8 arguments, 5 arguments, or 2 to 4 arguments.
            // Counts 6 and 7 fall through to the short form and read only the first four values.
            if (NumberOfParameters == 8)
            {
                StartY = (Double)Value[2];
                EndY = (Double)Value[3];
                LeftX = (Double)Value[4];
                LeftY = (Double)Value[5];
                RightX = (Double)Value[6];
                RightY = (Double)Value[7];

                //only return 1 value
                if (m_DataVector != null)
                    DataVectorOperations.Area.AreaCalc(m_DataVector, StartX, EndX, StartY, EndY, LeftX, LeftY, RightX, RightY, ref ResultValue);

            }
            else if (NumberOfParameters == 5)
            {
                StartY = (Double)Value[2];
                EndY = (Double)Value[3];
                LeftX = (Double)Value[4];

                //only return 1 value
                if (m_DataVector != null)
                    DataVectorOperations.Area.AreaCalc(m_DataVector, StartX, EndX, StartY, EndY, LeftX, LeftY, RightX, RightY, ref ResultValue);
            }
            else
            {
                if (NumberOfParameters >= 3)
                    StartY = (Double)Value[2];

                if (NumberOfParameters >= 4)
                    RightX = (Double)Value[3];

                // A missing third argument also discards the fourth, as with the -1 markers in the
                // other peak functions.
                if (StartY == -1.0)
                {
                    StartY = -1;

                    RightX = -1;
                }
                else if (RightX == -1.0)
                {
                    RightX = -1;
                }

                if (m_DataVector != null)
                    DataVectorOperations.Area.AreaCalc(m_DataVector, StartX, EndX, StartY, RightX, ref ResultValue);

            }

            Result = ResultValue;

            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for PkLoc
    /// </summary>
    public class Function_PkLoc : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PkLoc
        /// </summary>
        /// <returns></returns>
        public Function_PkLoc()
        {
            m_BaseFunctionName = "PkLoc";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleArea;
            m_NumParameters = 4; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
            m_ArgumentsAreXAxisUnits = true;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Double StartX = (Double)Value[0];
            Double EndX = (Double)Value[1];

            Double EndY = -1.0;
            Double StartY = -1.0;

            if (NumberOfParameters >= 3)
                EndY = (Double)Value[2];

            if (NumberOfParameters >= 4)
                StartY = (Double)Value[3];

            // Peak Location (Return zero on error or undefined.)
            double ResultValue = 0.0;

            // -1 marks an argument as not given. A missing EndY discards StartY as well.
            if (EndY == -1.0)
            {

                EndY = -1;
                StartY = -1;
            }
            else if (StartY == -1.0)
            {
                StartY = -1;
            }

            if (m_DataVector != null)
                DataVectorOperations.Area.TQPkLocCalc(m_DataVector, StartX, EndX, EndY, StartY, ref ResultValue);

            Result = ResultValue;

            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for PkMin
    /// </summary>
    public class Function_PkMin : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PkMin
        /// </summary>
        /// <returns></returns>
        public Function_PkMin()
        {
            m_BaseFunctionName = "PkMin";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleArea;
            m_NumParameters = 4; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
            m_ArgumentsAreXAxisUnits = true;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Double StartX = (Double)Value[0];
            Double EndX = (Double)Value[1];

            Double EndY = -1.0;
            Double StartY = -1.0;

            if (NumberOfParameters >= 3)
                EndY = (Double)Value[2];

            if (NumberOfParameters >= 4)
                StartY = (Double)Value[3];

            // Peak Min (Return zero on error or undefined.)
            double ResultValue = 0.0;

            // -1 marks an argument as not given. A missing EndY discards StartY as well.
            if (EndY == -1.0)
            {

                EndY = -1;
                StartY = -1;
            }
            else if (StartY == -1.0)
            {
                StartY = -1;
            }

            if (m_DataVector != null)
                DataVectorOperations.Area.PkMinCalc(m_DataVector, StartX, EndX, EndY, StartY, ref ResultValue);

            Result = ResultValue;

            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for PkMax
    /// </summary>
    public class Function_PkMax : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PkMax
        /// </summary>
        /// <returns></returns>
        public Function_PkMax()
        {
            m_BaseFunctionName = "PkMax";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleArea;
            m_NumParameters = 4; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
            m_ArgumentsAreXAxisUnits = true;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Double StartX = (Double)Value[0];
            Double EndX = (Double)Value[1];

            Double EndY = -1.0;
            Double StartY = -1.0;

            if (NumberOfParameters >= 3)
                EndY = (Double)Value[2];

            if (NumberOfParameters >= 4)
                StartY = (Double)Value[3];

            // Peak Max (Return zero on error or undefined.)
            double ResultValue = 0.0;

            // -1 marks an argument as not given. A missing EndY discards StartY as well.
            if (EndY == -1.0)
            {

                EndY = -1;
                StartY = -1;
            }
            else if (StartY == -1.0)
            {
                StartY = -1;
            }

            if (m_DataVector != null)
                DataVectorOperations.Area.PkMaxCalc(m_DataVector, StartX, EndX, EndY, StartY, ref ResultValue);

            Result = ResultValue;

            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for GHalfWidth
    /// </summary>
    public class Function_GHalfWidth : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_GHalfWidth
        /// </summary>
        /// <returns></returns>
        public Function_GHalfWidth()
        {
            m_BaseFunctionName = "Ghalfwidth";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleGHalfWidth;
            m_NumParameters = 3; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Double StartX = (Double)Value[0];
            Double EndX = (Double)Value[1];

            // The cutoff defaults to 50 unless a third argument is given.
            Double HalfMaxCutoff = 50.0;

            if (NumberOfParameters == 3)
                HalfMaxCutoff = (Double)Value[2];

            // Gaussian Half Width (Return zero on error or undefined.)
            double ResultValue = 0.0;

            if (m_DataVector != null)
                DataVectorOperations.Area.GaussHalfWidthCalc(m_DataVector, HalfMaxCutoff, StartX, EndX, ref ResultValue);

            Result = ResultValue;

            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for PCut
    /// </summary>
    public class Function_PCut : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_PCut
        /// </summary>
        /// <returns></returns>
        public Function_PCut()
        {
            m_BaseFunctionName = "Pcut";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExamplePWidth;
            m_NumParameters = 3; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
            m_NumRegionArgs = 2;
        }

        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Double StartX = (Double)Value[0];
            Double EndX = (Double)Value[1];

            // The cutoff defaults to 50 unless a third argument is given.
            Double HalfMaxCutoff = 50.0;

            if (NumberOfParameters == 3)
                HalfMaxCutoff = (Double)Value[2];

            // Peak Cutoff (Return zero on error or undefined.)
            double ResultValue = 0.0;


            if (m_DataVector != null)
                DataVectorOperations.Area.PkCutonCalc(m_DataVector, HalfMaxCutoff, StartX, EndX,  ref ResultValue);

            Result = ResultValue;

            return true;
        }
        /// <summary>
        /// Set data vector for this function to operate on.
        /// </summary>
        /// <param name="data">The data vector</param>
        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for Slope
    /// </summary>
    public class Function_Slope : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_Slope
        /// </summary>
        /// <returns></returns>
        public Function_Slope()
        {
            m_BaseFunctionName = "Slope";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleSlope;
            // Up to 20 arguments, which is 10 (x, y) pairs.
            m_NumParameters = 20; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
        }

        /// <summary>
        /// Ordinary least-squares slope over up to 10 (x, y) pairs given as alternating arguments.
        /// Every argument must be a boxed double, or the cast throws.
        /// </summary>
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            double ResultValue = -1;

            int j = NumberOfParameters;
            // Only whole (x, y) pairs are used. An odd trailing argument is dropped, so 5
            // arguments give 2 pairs.
            j = (j / 2) * 2;
            double N = 0.0;
            double SumX = 0.0;
            double SumY = 0.0;
            double SumXX = 0.0;
            double SumXY = 0.0;
            // SumYY is accumulated but not read by the slope formula.
            double SumYY = 0.0;
            // x is measured from the first x, so SumXX is exactly 0 when every x is equal.
            double X0 = (Double)Value[0];
            for (int i = 0; i < j; i += 2)
            {
                N += 1.0;
                SumX += (Double)Value[i] - X0;
                SumY += (Double)Value[i + 1];
                SumXX += ((Double)Value[i] - X0) * ((Double)Value[i] - X0);
                SumXY += ((Double)Value[i] - X0) * (Double)Value[i + 1];
                SumYY += (Double)Value[i + 1] * (Double)Value[i + 1];
            }
            //calculate slope
            if ((N != 0) && (SumXX != 0))
            {
                // Centring turns the raw sums into n times the variance and covariance. For points
                // (1,2), (2,4), (3,6), x from 1 is 0, 1, 2: SumXX = 5 - 9/3 = 2 and SumXY =
                // 16 - 3*12/3 = 4, so the slope is 4 / 2 = 2.
                SumXX -= (SumX * SumX) / N;
                SumXY -= (SumX * SumY) / N;
                SumX = SumX / N;
                SumY = SumY / N;
                ResultValue = SumXY / SumXX; //slope
            }

            Result = ResultValue;


            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for Intercept
    /// </summary>
    public class Function_Intercept : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_Intercept
        /// </summary>
        /// <returns></returns>
        public Function_Intercept()
        {
            m_BaseFunctionName = "Intercept";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleIntercept;
            m_NumParameters = 20; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
        }

        /// <summary>
        /// Ordinary least-squares intercept over up to 10 (x, y) pairs given as alternating
        /// arguments. It returns -1 under the same conditions as Slope.
        /// </summary>
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            double ResultValue = -1;

            int j = NumberOfParameters;
            j = (j / 2) * 2;
            double N = 0.0;
            double SumX = 0.0;
            double SumY = 0.0;
            double SumXX = 0.0;
            double SumXY = 0.0;
            double SumYY = 0.0;
            // x is measured from the first x, so SumXX is exactly 0 when every x is equal.
            double X0 = (Double)Value[0];
            for (int i = 0; i < j; i += 2)
            {
                N += 1.0;
                SumX += (Double)Value[i] - X0;
                SumY += (Double)Value[i + 1];
                SumXX += ((Double)Value[i] - X0) * ((Double)Value[i] - X0);
                SumXY += ((Double)Value[i] - X0) * (Double)Value[i + 1];
                SumYY += (Double)Value[i + 1] * (Double)Value[i + 1];
            }
            //calculate slope
            if ((N != 0) && (SumXX != 0))
            {
                // Same centring as Slope. With (1,2), (2,4), (3,6) the slope is 2, the means are 2
                // (1 from the first x) and 4, and the intercept is 4 - 2*2 = 0.
                SumXX -= (SumX * SumX) / N;
                SumXY -= (SumX * SumY) / N;
                SumX = SumX / N;
                SumY = SumY / N;
                ResultValue = SumXY / SumXX; //slope
                // The intercept comes from the slope and the two means. SumX and SumY hold the
                // means only after the two divisions above, so those divisions must run first.
                ResultValue = SumY - (ResultValue * (SumX + X0)); // intercept
            }

            Result = ResultValue;

            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    
    /// <summary>
    /// Function Class for ZSlope
    /// </summary>
    public class Function_ZSlope : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_ZSlope
        /// </summary>
        /// <returns></returns>
        public Function_ZSlope()
        {
            m_BaseFunctionName = "ZSlope";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleZSlope;
            m_NumParameters = 20; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = 2;
        }

        
        /// <summary>
        /// Least-squares slope of a line forced through the origin: sum(x*y) / sum(x*x). For (1,2)
        /// and (2,4) that is 10 / 5 = 2. Arguments are read as x, y pairs, and -1 is returned when
        /// every x is zero or there are no pairs.
        /// </summary>
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            double ResultValue = -1;

            int j = NumberOfParameters;
            // Rounds the argument count down to an even number so that Value[i + 1] always exists
            // inside the loop.
            j = (j / 2) * 2;
            double Sumx2 = 0.0;
            double Sumxy = 0.0;
            for (int i = 0; i < j; i += 2)
            {
                Sumx2 += (Double)Value[i] * (Double)Value[i];
                Sumxy += (Double)Value[i] * (Double)Value[i + 1];
            }
            if (Sumx2 != 0)
            {
                ResultValue = Sumxy / Sumx2;
            }
            Result = ResultValue;

            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    /// <summary>
    /// Function Class for UV TextDefs:
    /// C (textBox name), U(certainty)...
    /// </summary>
    public class Function_Component : Function_base, ISupportQuantComponent
    {
        private System.Collections.Generic.Dictionary<string, double> m_ComponentDictionary;
        /// <summary>
        /// Constructor - Function_Component
        /// </summary>
        /// <returns></returns>
        public Function_Component()
        {
            m_BaseFunctionName = "C";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleName;
            m_NumParameters = 1;
        }

        
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            // An unknown name, or no dictionary set, yields 0.0 and still reports success, so a
            // missing entry looks like a real zero.
            Result = 0.0;

            if(m_ComponentDictionary != null)
            {
                // The argument is used verbatim as the key. Lookup is case-sensitive unless the
                // supplied dictionary was built with another comparer.
                string ValueStr = Value[0].ToString();
                if(m_ComponentDictionary.ContainsKey(ValueStr))
                    Result = m_ComponentDictionary[ValueStr];
            }

            return true;
        }
        /// <summary>
        /// Set object for this function to operate on.
        /// </summary>
        public void SetQuantComponentResult(Object obj)
        {
            // The previous dictionary is cleared first, so a null or wrong-typed argument never
            // leaves stale results from an earlier set.
            m_ComponentDictionary = null;

            if(obj == null)
                return;

            // Any object that is not a Dictionary<string, double> leaves the field null, and every
            // lookup then returns 0.0.
            m_ComponentDictionary = obj as System.Collections.Generic.Dictionary<string,double>;
        }
    }

    /// <summary>
    /// Function Class for UV TextDefs:
    /// C (textBox name), U(certainty)...
    /// </summary>
    public class Function_Uncertainty : Function_base, ISupportQuantUncertainty
    {
        private System.Collections.Generic.Dictionary<string, double> m_UncertaintyDictionary;
        /// <summary>
        /// Constructor - Function_Uncertainty
        /// </summary>
        /// <returns></returns>
        public Function_Uncertainty()
        {
            m_BaseFunctionName = "U";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleName;
            m_NumParameters = 1;
        }

        
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Result = 0.0;
            
            if(m_UncertaintyDictionary != null)
            {
                string ValueStr = Value[0].ToString();
                // Uncertainty values share one dictionary with other entries and are keyed by the
                // name plus the suffix "Uncertainty". Argument "X" looks up "XUncertainty".
                ValueStr += "Uncertainty"; //need to add "Uncertainty" to get correct Wells U()
                if(m_UncertaintyDictionary.ContainsKey(ValueStr))
                    Result = m_UncertaintyDictionary[ValueStr];
            }

            return true;
        }
        /// <summary>
        /// Set object for this function to operate on.
        /// </summary>
        public void SetQuantUncertaintyResult(Object obj)
        {
            // Cleared first so that stale results cannot survive a null or wrong-typed set.
            m_UncertaintyDictionary = null;

            if(obj == null)
                return;

            m_UncertaintyDictionary = obj as System.Collections.Generic.Dictionary<string,double>;
        }
    }

    /// <summary>
    /// Function Class for M TextDefs:
    /// M (textBox name)...
    /// </summary>
    public class Function_Measurement : Function_base, ISupportQuantMeasurement
    {
        private System.Collections.Generic.Dictionary<string, double> m_MeasurementDictionary;
        /// <summary>
        /// Constructor - Function_Measurement
        /// </summary>
        /// <returns></returns>
        public Function_Measurement()
        {
            m_BaseFunctionName = "M";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleName;
            m_NumParameters = 1;
        }

        
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Result = 0.0;
            
            if(m_MeasurementDictionary != null)
            {
                string ValueStr = Value[0].ToString();
                if(m_MeasurementDictionary.ContainsKey(ValueStr))
                    Result = m_MeasurementDictionary[ValueStr];
            }
            return true;
        }
        /// <summary>
        /// Set object for this function to operate on.
        /// </summary>
        public void SetQuantMeasurementResult(Object obj)
        {
            // Cleared first so that stale results cannot survive a null or wrong-typed set.
            m_MeasurementDictionary = null;

            if(obj == null)
                return;

            m_MeasurementDictionary = obj as System.Collections.Generic.Dictionary<string,double>;
        }
    }

    /// <summary>
    /// Function Class for UV TextDefs:
    /// C (textBox name), V(composite result)...
    /// </summary>
    public class Function_Composite : Function_base, ISupportQuantComposite
    {
        private System.Collections.Generic.Dictionary<string, double> m_CompositeDictionary;
        /// <summary>
        /// Constructor - Function_Composite
        /// </summary>
        /// <returns></returns>
        public Function_Composite()
        {
            m_BaseFunctionName = "V";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleName;
            m_NumParameters = 1;
        }

        
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Result = 0.0;
            
            if(m_CompositeDictionary != null)
            {
                string ValueStr = Value[0].ToString();
                if(m_CompositeDictionary.ContainsKey(ValueStr))
                    Result = m_CompositeDictionary[ValueStr];
            }
            return true;
        }
        /// <summary>
        /// Set object for this function to operate on.
        /// </summary>
        public void SetQuantCompositeResult(Object obj)
        {
            // Cleared first so that stale results cannot survive a null or wrong-typed set.
            m_CompositeDictionary = null;

            if(obj == null)
                return;

            m_CompositeDictionary = obj as System.Collections.Generic.Dictionary<string,double>;
        }
    }

    /// <summary>
    /// Path TextDef
    /// </summary>
    public class Function_Path : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_Path
        /// </summary>
        /// <returns></returns>
        public Function_Path()
        {
            m_BaseFunctionName = "Path";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExamplePWidth;
            // Takes no arguments. The MinParameters value of -1 is left to the base class to
            // interpret.
            m_NumParameters = 0; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = -1;
            m_NumRegionArgs = 0;
        }

        
        /// <summary>
        /// Always yields 1.0 and ignores its arguments and the data vector.
        /// </summary>
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Result = 1.0;

            return true;
        }

        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    /// <summary>
    /// Path1 TextDef
    /// </summary>
    public class Function_Path1 : Function_base, ISupportDataVector
    {
        /// <summary>
        /// Data vector member
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;

        /// <summary>
        /// Constructor - Function_Path1
        /// </summary>
        /// <returns></returns>
        public Function_Path1()
        {
            m_BaseFunctionName = "Path1";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExamplePWidth;
            m_NumParameters = 0; //number of parameters. -1 if non determined allowable amount 
            m_MinParameters = -1;
            m_NumRegionArgs = 0;
        }

        
        /// <summary>
        /// Always yields 1.0 and ignores its arguments and the data vector.
        /// </summary>
        public override bool ExecuteFunction(Object[] Value, out Object Result)
        {
            Result = 1.0;

            return true;
        }
        public void SetDataVector(DataVectorInterfaces.IDataVector data)
        {
            m_DataVector = data;
        }
    }

    /// <summary>
    /// Function_CurrentTime
    /// </summary>
    [NorleriaPlugin]
    public class Function_CurrentTime : Function_base
    {
        public Function_CurrentTime()
        {
            m_BaseFunctionName = "CurrentTime";
            m_FunctionName = "CurrentTime()";
            m_NumParameters = 0;
            // Declares a DateTime result rather than the default numeric type, so callers can
            // expect a date value.
            m_ReturnType = typeof(DateTime);
        }

        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            // Local time, not UTC. The value is boxed as a DateTime, matching m_ReturnType.
            Result = System.DateTime.Now;
            return true;
        }

    }

    /// <summary>
    /// Function_DoesFileExist
    /// </summary>
    [NorleriaPlugin]
    public class Function_DoesFileExist : Function_base
    {
        public Function_DoesFileExist()
        {
            m_BaseFunctionName = "DoesFileExist";
            m_FunctionName = "DoesFileExist" + Properties.Resources.IDS_ExampleFilename;
            m_NumParameters = 1;
            // Declares a bool result to match the boxed FileExists value.
            m_ReturnType = typeof(bool);
        }

        /// <summary>
        /// Result holds whether the file exists. The return value says only whether a usable
        /// filename was supplied, so false means bad input, not a missing file.
        /// </summary>
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            bool FilenameChecked = false;
            string Filename = null;

            if(Value != null && Value.GetLength(0) > 0 && NumberOfParameters == 1)
            {
                // A non-string argument becomes null through "as", and so counts as bad input.
                Filename = Value[0] as string;

            }

            bool FileExists = false;

            try
            {
                if(!string.IsNullOrEmpty(Filename))
                {
                    FileExists = System.IO.File.Exists(Filename);

                    // Success is reported only after a non-empty name was checked. If File.Exists
                    // throws, FilenameChecked stays false.
                    FilenameChecked = true;
                }
    
            }
            catch(Exception)
            {
                //catch all exceptions and return false
                FileExists = false;
            }
 
        
            Result = FileExists;
            return FilenameChecked;
        }

    }

    /// <summary>
    /// Function_tochar
    /// </summary>
    [NorleriaPlugin]
    public class Function_tochar : Function_base
    {
        public Function_tochar()
        {
            m_BaseFunctionName = "ToChar";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleCharNumber;
            m_NumParameters = 1;
            // Declares a string result, which is also why out-of-range input yields "" rather than
            // 0.
            m_ReturnType = typeof(string);
        }

        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            Result = "";

            // Only a boxed double is accepted. An int or a string argument gives "".
            if(Value != null && Value.GetLength(0) > 0 && NumberOfParameters == 1 && Value[0] is double)
            {
                double asciivalue = (double)Value[0];

                // Only codes 1 through 254 are converted. 0, 255, negatives and larger values give
                // an empty string.
                if(asciivalue>0 && asciivalue < 255)
                {
                    // The fraction is truncated, so 65.9 becomes 'A' (65).
                    char charvalue = (char)((int)(asciivalue));

                    Result = charvalue.ToString();

                }
            }

            return true;
        }
    }

    /// <summary>
    /// Function_uniquefilename
    /// </summary>
    [NorleriaPlugin]
    public class Function_uniquefilename : Function_base
    {
        public Function_uniquefilename()
        {
            m_BaseFunctionName = "UniqueFilename";
            m_FunctionName = m_BaseFunctionName + Properties.Resources.IDS_ExampleFilename;
            m_NumParameters = 1;
            m_ReturnType = typeof(string);
        }

        /// <summary>
        /// Returns the given name if no file has it, otherwise the first free name with a counter
        /// suffix. Empty, null or non-string input yields "". The call always reports success.
        /// </summary>
        public override bool ExecuteFunction(object[] Value, out object Result)
        {
            Result = "";

            if(Value != null && Value.GetLength(0) > 0 && NumberOfParameters == 1 && Value[0] is string)
            {
                string filename = Value[0] as string;

                //if it is empty then just return the value
                if(!string.IsNullOrEmpty(filename))
                {
                    bool fileexists = false;

                    try
                    {
                        // File.Exists returns false rather than throwing for most bad paths. The
                        // catch still treats any exception as "does not exist", so the name is
                        // returned unchanged.
                        fileexists = System.IO.File.Exists(filename);
                    }
                    catch(Exception)
                    {
                        fileexists = false;
                    }


                    //check to see if it exists, if not just return the filename
                    if(! fileexists)
                    {
                        Result = filename;
                    }
                    else
                    {
                        try
                        {
                            string extension = System.IO.Path.GetExtension(filename);
                            var justName = System.IO.Path.GetFileNameWithoutExtension(filename);
                            // GetDirectoryName returns null for a root path. Combine then throws,
                            // and the empty catch below leaves Result as "".
                            string path = System.IO.Path.GetDirectoryName(filename);

                            int counter = 0;
                            // The loop ends only when a candidate does not exist. Result is set on
                            // that same pass, so Result stays "" if an exception leaves the loop
                            // early.
                            while (fileexists)
                            {
                                //create new file name
                                counter++;
                           
                                // Candidates are tried in order: name_1.ext, then name_2.ext, and
                                // so on, in the same folder. For C:\a\b.txt the first try is
                                // C:\a\b_1.txt.
                                filename = System.IO.Path.Combine(path, justName + "_" + counter.ToString() + extension);       

                                fileexists = System.IO.File.Exists(filename);

                                //found the unique filename
                                if(!fileexists)
                                    Result = filename;


                            }
                        }
                        catch
                        {
                        }
 
       
                    }
                }
            }

            return true;
        }
    }


}
