<?xml version="1.0" encoding="utf-8"?>
<!-- Statistic report: the statistic salaries of every person. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format"
                xmlns:sd="http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration" exclude-result-prefixes="sd">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:param name="logo-image"/>
  <xsl:param name="ELM-Version"/>
  <xsl:variable name="messages" select="document('StatisticReport-messages.xml')/*"/>

  <xsl:template name="content">
    <xsl:call-template name="header"><xsl:with-param name="logo" select="$logo-image"/></xsl:call-template>
    <fo:block space-before="2mm">
      <xsl:call-template name="msg"><xsl:with-param name="key" select="'year'"/></xsl:call-template>
      <xsl:value-of select="concat(': ', //sd:AccountingPeriod, ' - ')"/>
      <xsl:call-template name="msg"><xsl:with-param name="key" select="'elm'"/></xsl:call-template>
      <xsl:value-of select="concat(': ', $ELM-Version)"/>
    </fo:block>
    <fo:table xsl:use-attribute-sets="table" space-before="5mm">
      <fo:table-column column-width="22%"/>
      <fo:table-column column-width="17%"/>
      <fo:table-column column-width="19%"/>
      <fo:table-column column-width="9%"/>
      <fo:table-column column-width="10%"/>
      <fo:table-column column-width="12%"/>
      <fo:table-column column-width="11%"/>
      <fo:table-header>
        <fo:table-row>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'name'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'ssn'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'period'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'rate'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'hours'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'wage'"/></xsl:call-template>
          <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'thirteenth'"/></xsl:call-template>
        </fo:table-row>
      </fo:table-header>
      <fo:table-body>
        <xsl:for-each select="//sd:Staff/sd:Person/sd:StatisticSalaries/sd:StatisticSalary">
          <xsl:variable name="person" select="../../sd:Particulars"/>
          <fo:table-row>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="concat($person/sd:Lastname, ', ', $person/sd:Firstname)"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="$person//sd:SV-AS-Number"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="concat(sd:Period/sd:from, ' - ', sd:Period/sd:until)"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:ActivityRate"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:WeeklyHours"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:BaseWage"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:ThirteenthMonthWage"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
          </fo:table-row>
        </xsl:for-each>
        <fo:table-row font-weight="bold">
          <fo:table-cell xsl:use-attribute-sets="cell" number-columns-spanned="5">
            <fo:block><xsl:call-template name="msg"><xsl:with-param name="key" select="'total'"/></xsl:call-template></fo:block>
          </fo:table-cell>
          <xsl:call-template name="cell"><xsl:with-param name="value" select="format-number(sum(//sd:StatisticSalary/sd:BaseWage), '0.00')"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
          <xsl:call-template name="cell"><xsl:with-param name="value" select="format-number(sum(//sd:StatisticSalary/sd:ThirteenthMonthWage), '0.00')"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
        </fo:table-row>
      </fo:table-body>
    </fo:table>
  </xsl:template>
</xsl:stylesheet>
