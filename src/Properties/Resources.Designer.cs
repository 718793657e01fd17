namespace Homebuh.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "11.0.0.0")]
    internal class Resources
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Homebuh.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string AccountDel
        {
            get
            {
                return ResourceManager.GetString("AccountDel", resourceCulture);
            }
        }
        
        internal static string AccountDesc {
            get {
                return ResourceManager.GetString("AccountDesc", resourceCulture);
            }
        }
        
        internal static string AccountExists {
            get {
                return ResourceManager.GetString("AccountExists", resourceCulture);
            }
        }
        
        internal static string AccountIncorrect {
            get {
                return ResourceManager.GetString("AccountIncorrect", resourceCulture);
            }
        }
        
        internal static string AccSame {
            get {
                return ResourceManager.GetString("AccSame", resourceCulture);
            }
        }
        
        internal static string AddToAllUsers {
            get {
                return ResourceManager.GetString("AddToAllUsers", resourceCulture);
            }
        }
        
        internal static string AddToCurrentUser {
            get {
                return ResourceManager.GetString("AddToCurrentUser", resourceCulture);
            }
        }
        
        internal static string AnswerError {
            get {
                return ResourceManager.GetString("AnswerError", resourceCulture);
            }
        }
        
        internal static string BackUpBeforeClean {
            get {
                return ResourceManager.GetString("BackUpBeforeClean", resourceCulture);
            }
        }
        
        internal static string BudgetExists {
            get {
                return ResourceManager.GetString("BudgetExists", resourceCulture);
            }
        }
        
        internal static string BudgetExistsCur {
            get {
                return ResourceManager.GetString("BudgetExistsCur", resourceCulture);
            }
        }
        
        internal static string BudgetIncomesAddCaption {
            get {
                return ResourceManager.GetString("BudgetIncomesAddCaption", resourceCulture);
            }
        }
        
        internal static string buy_url {
            get {
                return ResourceManager.GetString("buy_url", resourceCulture);
            }
        }
        
        internal static string BuyNoBrowser {
            get {
                return ResourceManager.GetString("BuyNoBrowser", resourceCulture);
            }
        }
        
        internal static string CancelWarningExpenses {
            get {
                return ResourceManager.GetString("CancelWarningExpenses", resourceCulture);
            }
        }
        
        internal static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        internal static string CategoryEx {
            get {
                return ResourceManager.GetString("CategoryEx", resourceCulture);
            }
        }
        
        internal static string CategoryExAdd {
            get {
                return ResourceManager.GetString("CategoryExAdd", resourceCulture);
            }
        }
        
        internal static string CategoryExChange {
            get {
                return ResourceManager.GetString("CategoryExChange", resourceCulture);
            }
        }
        
        internal static string CategoryExDesc {
            get {
                return ResourceManager.GetString("CategoryExDesc", resourceCulture);
            }
        }
        
        internal static string CategoryInAdd {
            get {
                return ResourceManager.GetString("CategoryInAdd", resourceCulture);
            }
        }
        
        internal static string CategoryInChange {
            get {
                return ResourceManager.GetString("CategoryInChange", resourceCulture);
            }
        }
        
        internal static string CategoryIncorrect {
            get {
                return ResourceManager.GetString("CategoryIncorrect", resourceCulture);
            }
        }
        
        internal static string CategoryInDesc {
            get {
                return ResourceManager.GetString("CategoryInDesc", resourceCulture);
            }
        }
        
        internal static string ChangeInAllUsers {
            get {
                return ResourceManager.GetString("ChangeInAllUsers", resourceCulture);
            }
        }
        
        internal static string ChangeInCurrentUser {
            get {
                return ResourceManager.GetString("ChangeInCurrentUser", resourceCulture);
            }
        }
        
        internal static string CleanWarning {
            get {
                return ResourceManager.GetString("CleanWarning", resourceCulture);
            }
        }
        
        internal static string ClearAll {
            get {
                return ResourceManager.GetString("ClearAll", resourceCulture);
            }
        }
        
        internal static string CreditBack {
            get {
                return ResourceManager.GetString("CreditBack", resourceCulture);
            }
        }
        
        internal static string CreditFormTitle {
            get {
                return ResourceManager.GetString("CreditFormTitle", resourceCulture);
            }
        }
        
        internal static string Creditor {
            get {
                return ResourceManager.GetString("Creditor", resourceCulture);
            }
        }
        
        internal static string CreditorsListAdd {
            get {
                return ResourceManager.GetString("CreditorsListAdd", resourceCulture);
            }
        }
        
        internal static string CreditorsListChange {
            get {
                return ResourceManager.GetString("CreditorsListChange", resourceCulture);
            }
        }
        
        internal static string CreditorsListDesc {
            get {
                return ResourceManager.GetString("CreditorsListDesc", resourceCulture);
            }
        }
        
        internal static string CurrDef {
            get {
                return ResourceManager.GetString("CurrDef", resourceCulture);
            }
        }
        
        internal static string CurrencyDel {
            get {
                return ResourceManager.GetString("CurrencyDel", resourceCulture);
            }
        }
        
        internal static string CurrencyIncorrect {
            get {
                return ResourceManager.GetString("CurrencyIncorrect", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string DateClose {
            get {
                return ResourceManager.GetString("DateClose", resourceCulture);
            }
        }
        
        internal static string DebtNo {
            get {
                return ResourceManager.GetString("DebtNo", resourceCulture);
            }
        }
        
        internal static string Debtor {
            get {
                return ResourceManager.GetString("Debtor", resourceCulture);
            }
        }
        
        internal static string DebtorsListAdd {
            get {
                return ResourceManager.GetString("DebtorsListAdd", resourceCulture);
            }
        }
        
        internal static string DebtorsListChange {
            get {
                return ResourceManager.GetString("DebtorsListChange", resourceCulture);
            }
        }
        
        internal static string DebtorsListDesc {
            get {
                return ResourceManager.GetString("DebtorsListDesc", resourceCulture);
            }
        }
        
        internal static string DebtStatus {
            get {
                return ResourceManager.GetString("DebtStatus", resourceCulture);
            }
        }
        
        internal static string DebtYes {
            get {
                return ResourceManager.GetString("DebtYes", resourceCulture);
            }
        }
        
        internal static string defCur {
            get {
                return ResourceManager.GetString("defCur", resourceCulture);
            }
        }
        
        internal static string DefCurr {
            get {
                return ResourceManager.GetString("DefCurr", resourceCulture);
            }
        }
        
        internal static string DelWarning {
            get {
                return ResourceManager.GetString("DelWarning", resourceCulture);
            }
        }
        
        internal static string DelWarning2 {
            get {
                return ResourceManager.GetString("DelWarning2", resourceCulture);
            }
        }
        
        internal static string DelWarningAccount {
            get {
                return ResourceManager.GetString("DelWarningAccount", resourceCulture);
            }
        }
        
        internal static string DelWarningCatEx {
            get {
                return ResourceManager.GetString("DelWarningCatEx", resourceCulture);
            }
        }
        
        internal static string DelWarningCatIn {
            get {
                return ResourceManager.GetString("DelWarningCatIn", resourceCulture);
            }
        }
        
        internal static string DelWarningCred {
            get {
                return ResourceManager.GetString("DelWarningCred", resourceCulture);
            }
        }
        
        internal static string DelWarningCredits {
            get {
                return ResourceManager.GetString("DelWarningCredits", resourceCulture);
            }
        }
        
        internal static string DelWarningCurrency {
            get {
                return ResourceManager.GetString("DelWarningCurrency", resourceCulture);
            }
        }
        
        internal static string DelWarningDebt {
            get {
                return ResourceManager.GetString("DelWarningDebt", resourceCulture);
            }
        }
        
        internal static string DelWarningExpenses {
            get {
                return ResourceManager.GetString("DelWarningExpenses", resourceCulture);
            }
        }
        
        internal static string DelWarningUnit {
            get {
                return ResourceManager.GetString("DelWarningUnit", resourceCulture);
            }
        }
        
        internal static string DelWarningUser {
            get {
                return ResourceManager.GetString("DelWarningUser", resourceCulture);
            }
        }
        
        internal static string DemoLim1 {
            get {
                return ResourceManager.GetString("DemoLim1", resourceCulture);
            }
        }
        
        internal static string DemoLim2 {
            get {
                return ResourceManager.GetString("DemoLim2", resourceCulture);
            }
        }
        
        internal static string Dinamic {
            get {
                return ResourceManager.GetString("Dinamic", resourceCulture);
            }
        }
        
        internal static string DublicatedData {
            get {
                return ResourceManager.GetString("DublicatedData", resourceCulture);
            }
        }
        
        internal static string ExchangeIn {
            get {
                return ResourceManager.GetString("ExchangeIn", resourceCulture);
            }
        }
        
        internal static string ExchangeOut {
            get {
                return ResourceManager.GetString("ExchangeOut", resourceCulture);
            }
        }
        
        internal static string ExpensesColumnDescr {
            get {
                return ResourceManager.GetString("ExpensesColumnDescr", resourceCulture);
            }
        }
        
        internal static string Fact {
            get {
                return ResourceManager.GetString("Fact", resourceCulture);
            }
        }
        
        internal static string fromAcc {
            get {
                return ResourceManager.GetString("fromAcc", resourceCulture);
            }
        }
        
        internal static string IncomesAddCaption {
            get {
                return ResourceManager.GetString("IncomesAddCaption", resourceCulture);
            }
        }
        
        internal static string IncomesAddDescr {
            get {
                return ResourceManager.GetString("IncomesAddDescr", resourceCulture);
            }
        }
        
        internal static string IncomesColumnDescr {
            get {
                return ResourceManager.GetString("IncomesColumnDescr", resourceCulture);
            }
        }
        
        internal static string Itogo {
            get {
                return ResourceManager.GetString("Itogo", resourceCulture);
            }
        }
        
        internal static string kredPeriodBad {
            get {
                return ResourceManager.GetString("kredPeriodBad", resourceCulture);
            }
        }
        
        internal static string MainFormCaption {
            get {
                return ResourceManager.GetString("MainFormCaption", resourceCulture);
            }
        }
        
        internal static string MoneyIncorrect {
            get {
                return ResourceManager.GetString("MoneyIncorrect", resourceCulture);
            }
        }
        
        internal static string MRate {
            get {
                return ResourceManager.GetString("MRate", resourceCulture);
            }
        }
        
        internal static string NameIncorrect {
            get {
                return ResourceManager.GetString("NameIncorrect", resourceCulture);
            }
        }
        
        internal static string NoCascadeCategory {
            get {
                return ResourceManager.GetString("NoCascadeCategory", resourceCulture);
            }
        }
        
        internal static string NoCascadeFio {
            get {
                return ResourceManager.GetString("NoCascadeFio", resourceCulture);
            }
        }
        
        internal static string NoCascadeSubCategory {
            get {
                return ResourceManager.GetString("NoCascadeSubCategory", resourceCulture);
            }
        }
        
        internal static string NoCascadeUnit {
            get {
                return ResourceManager.GetString("NoCascadeUnit", resourceCulture);
            }
        }
        
        internal static string noneTableSelected {
            get {
                return ResourceManager.GetString("noneTableSelected", resourceCulture);
            }
        }
        
        internal static string NoteDesc {
            get {
                return ResourceManager.GetString("NoteDesc", resourceCulture);
            }
        }
        
        internal static string NotNullValue {
            get {
                return ResourceManager.GetString("NotNullValue", resourceCulture);
            }
        }
        
        internal static string noUsers {
            get {
                return ResourceManager.GetString("noUsers", resourceCulture);
            }
        }
        
        internal static string PackOK {
            get {
                return ResourceManager.GetString("PackOK", resourceCulture);
            }
        }
        
        internal static string PassDifferent {
            get {
                return ResourceManager.GetString("PassDifferent", resourceCulture);
            }
        }
        
        internal static string PassIncorrect {
            get {
                return ResourceManager.GetString("PassIncorrect", resourceCulture);
            }
        }
        
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        internal static string PayTableMain {
            get {
                return ResourceManager.GetString("PayTableMain", resourceCulture);
            }
        }
        
        internal static string PayTablePercent {
            get {
                return ResourceManager.GetString("PayTablePercent", resourceCulture);
            }
        }
        
        internal static string PayTableRest {
            get {
                return ResourceManager.GetString("PayTableRest", resourceCulture);
            }
        }
        
        internal static string PayTableSum {
            get {
                return ResourceManager.GetString("PayTableSum", resourceCulture);
            }
        }
        
        internal static string Percent {
            get {
                return ResourceManager.GetString("Percent", resourceCulture);
            }
        }
        
        internal static string PercentIncorrect {
            get {
                return ResourceManager.GetString("PercentIncorrect", resourceCulture);
            }
        }
        
        internal static string PercentSimple {
            get {
                return ResourceManager.GetString("PercentSimple", resourceCulture);
            }
        }
        
        internal static string PercentYear {
            get {
                return ResourceManager.GetString("PercentYear", resourceCulture);
            }
        }
        
        internal static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }
        
        internal static string PeriodMonth {
            get {
                return ResourceManager.GetString("PeriodMonth", resourceCulture);
            }
        }
        
        internal static string PeriodYear {
            get {
                return ResourceManager.GetString("PeriodYear", resourceCulture);
            }
        }
        
        internal static string Plan {
            get {
                return ResourceManager.GetString("Plan", resourceCulture);
            }
        }
        
        internal static string PlanDif {
            get {
                return ResourceManager.GetString("PlanDif", resourceCulture);
            }
        }
        
        internal static string PlanIncomesAddCaption {
            get {
                return ResourceManager.GetString("PlanIncomesAddCaption", resourceCulture);
            }
        }
        
        internal static string PlanProc {
            get {
                return ResourceManager.GetString("PlanProc", resourceCulture);
            }
        }
        
        internal static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
        
        internal static string PriceMul {
            get {
                return ResourceManager.GetString("PriceMul", resourceCulture);
            }
        }
        
        internal static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }
        
        internal static string Rate {
            get {
                return ResourceManager.GetString("Rate", resourceCulture);
            }
        }
        
        internal static string RateIncorrect {
            get {
                return ResourceManager.GetString("RateIncorrect", resourceCulture);
            }
        }
        
        internal static string Regged {
            get {
                return ResourceManager.GetString("Regged", resourceCulture);
            }
        }
        
        internal static string RemindQuestionNotUsed {
            get {
                return ResourceManager.GetString("RemindQuestionNotUsed", resourceCulture);
            }
        }
        
        internal static string RepDolg {
            get {
                return ResourceManager.GetString("RepDolg", resourceCulture);
            }
        }
        
        internal static string RepDolgReturn {
            get {
                return ResourceManager.GetString("RepDolgReturn", resourceCulture);
            }
        }
        
        internal static string RepDolgUnit {
            get {
                return ResourceManager.GetString("RepDolgUnit", resourceCulture);
            }
        }
        
        internal static string RestColumnDescr {
            get {
                return ResourceManager.GetString("RestColumnDescr", resourceCulture);
            }
        }
        
        internal static string RestColumnDescr2 {
            get {
                return ResourceManager.GetString("RestColumnDescr2", resourceCulture);
            }
        }
        
        internal static string Return {
            get {
                return ResourceManager.GetString("Return", resourceCulture);
            }
        }
        
        internal static string SelectDays {
            get {
                return ResourceManager.GetString("SelectDays", resourceCulture);
            }
        }
        
        internal static string SimpleCredit {
            get {
                return ResourceManager.GetString("SimpleCredit", resourceCulture);
            }
        }
        
        internal static string StartBalansColumnDescr {
            get {
                return ResourceManager.GetString("StartBalansColumnDescr", resourceCulture);
            }
        }
        
        internal static string SubCategory {
            get {
                return ResourceManager.GetString("SubCategory", resourceCulture);
            }
        }
        
        internal static string SubcategoryEx {
            get {
                return ResourceManager.GetString("SubcategoryEx", resourceCulture);
            }
        }
        
        internal static string SubcategoryExAdd {
            get {
                return ResourceManager.GetString("SubcategoryExAdd", resourceCulture);
            }
        }
        
        internal static string SubcategoryExChange {
            get {
                return ResourceManager.GetString("SubcategoryExChange", resourceCulture);
            }
        }
        
        internal static string SubcategoryExDesc {
            get {
                return ResourceManager.GetString("SubcategoryExDesc", resourceCulture);
            }
        }
        
        internal static string SubcategoryInAdd {
            get {
                return ResourceManager.GetString("SubcategoryInAdd", resourceCulture);
            }
        }
        
        internal static string SubcategoryInChange {
            get {
                return ResourceManager.GetString("SubcategoryInChange", resourceCulture);
            }
        }
        
        internal static string SubcategoryIncorrect {
            get {
                return ResourceManager.GetString("SubcategoryIncorrect", resourceCulture);
            }
        }
        
        internal static string SubcategoryInDesc {
            get {
                return ResourceManager.GetString("SubcategoryInDesc", resourceCulture);
            }
        }
        
        internal static string Sum {
            get {
                return ResourceManager.GetString("Sum", resourceCulture);
            }
        }
        
        internal static string toAcc {
            get {
                return ResourceManager.GetString("toAcc", resourceCulture);
            }
        }
        
        internal static string Trial {
            get {
                return ResourceManager.GetString("Trial", resourceCulture);
            }
        }
        
        internal static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        internal static string UnitIncorrect {
            get {
                return ResourceManager.GetString("UnitIncorrect", resourceCulture);
            }
        }
        
        internal static string UnitsAdd {
            get {
                return ResourceManager.GetString("UnitsAdd", resourceCulture);
            }
        }
        
        internal static string UnitsChange {
            get {
                return ResourceManager.GetString("UnitsChange", resourceCulture);
            }
        }
        
        internal static string UnitsDesc {
            get {
                return ResourceManager.GetString("UnitsDesc", resourceCulture);
            }
        }
        
        internal static string UserDel {
            get {
                return ResourceManager.GetString("UserDel", resourceCulture);
            }
        }
        
        internal static string ValidUntil {
            get {
                return ResourceManager.GetString("ValidUntil", resourceCulture);
            }
        }
        
        internal static string warning {
            get {
                return ResourceManager.GetString("warning", resourceCulture);
            }
        }
    }
}
