// A small draw run the way a caller uses the back end: through the BLL classes only.
using RentaDor.Random.BLL;
using RentaDor.Random.MODEL;

var configs = new ConfigBLL();
var houses = new HouseBLL();
var persons = new PersonBLL();
var results = new ResultBLL();

var config = configs.GetOne();
Console.WriteLine($"Company: {config.Company}  Report: {config.ReportName}  MaxNum: {config.MaxNum}");

results.Delete();
houses.Delete();
persons.Delete();

foreach (var (house, area) in new[] { ("1-101", "72 m2"), ("1-102", "85 m2"), ("2-201", "96 m2") })
{
    houses.Insert(new T_House { House = house, Area = area });
}
foreach (var (cid, name, street) in new[] { ("A001", "Li Wei", "North"), ("A002", "Wang Fang", "East"), ("A003", "Zhang Min", "South") })
{
    persons.Insert(new T_Person { CID = cid, RealName = name, Street = street, Weight = 1 });
}

// The draw: a random order of the applicants, stored in one call as their RndID.
var order = persons.GetList().ToArray();
Random.Shared.Shuffle(order);
for (var i = 0; i < order.Length; i++)
{
    order[i].RndID = i + 1;
}
persons.Transaction(order.ToList());

var free = houses.GetListByFlagIsFalse();
var drawn = persons.GetList(free.Count);
var pairs = drawn.Zip(free, (person, house) => new T_Result
{
    CID = person.CID, RealName = person.RealName, Street = person.Street, House = house.House, Area = house.Area
}).ToList();
houses.Transaction(free.Take(pairs.Count).ToList());
results.Transaction(pairs);
configs.Update(pairs.Count, free.Count);

foreach (var result in results.GetList())
{
    Console.WriteLine($"{result.Id}. {result.RealName} ({result.CID}, {result.Street}) -> {result.House}, {result.Area}");
}
